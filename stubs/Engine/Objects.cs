// Stand-in for the engine (Unity): objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool Destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = a is null || a.Destroyed;
            var bNull = b is null || b.Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o == null);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Cloner.Instantiate(original, parent, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Instantiate(original, null, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent)
            where T : Object => Cloner.Instantiate(original, parent, position, rotation);

        public static void Destroy(Object obj, float t = 0) => Engine.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            // The root of the target's hierarchy is kept across loads, unlike Unity, which only
            // honours this for root objects and warns for a child.
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.Persistent = true;
        }

        /// <summary>
        /// Only components are searched, so asking for GameObject finds nothing here, unlike Unity,
        /// which returns game objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.Objects.Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.Components.OfType<T>())
                .Where(c => includeInactive || c is not Behaviour b || b.enabled)
                .ToArray();
    }

    public enum PrimitiveType
    {
        Cube
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new();
        internal bool Persistent;
        private bool _activeSelf = true;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Components.Add(new Transform { gameObject = this });
            Engine.Objects.Add(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => (Transform)Components[0];

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            _activeSelf && !Destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }

            var wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive && !value)
            {
                Engine.Deactivate(this);
            }
            else if (activeInHierarchy)
            {
                Engine.Wake(this);
            }
        }

        internal void SetActiveQuietly(bool value) => _activeSelf = value;

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.Type == typeof(RectTransform) && transform is not RectTransform)
                {
                    Components[0] = transform.MoveInto(new RectTransform { gameObject = this });
                }
                else if (require.Type != typeof(RectTransform) && GetComponent(require.Type) is null)
                {
                    AddComponent(require.Type);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Cloner.FillDefaults(component, 0);
            Components.Add(component);
            Engine.WakeComponent(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Descendants(this).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.Components.OfType<T>()).ToArray();

        internal static IEnumerable<GameObject> Descendants(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.Children.ToList())
            {
                foreach (var g in Descendants(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        /// <summary>
        /// A tag that was never defined gives null here, unlike Unity, which throws; the tag setter
        /// likewise takes any string.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        /// <summary>
        /// Only a box collider is added beside the transform, unlike Unity, whose cube also gets a
        /// mesh filter and a mesh renderer.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new(type.ToString(), typeof(BoxCollider));
    }

    public class Component : Object
    {
        internal bool Awoken;
        internal bool EnableSent;
        internal bool Started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public bool CompareTag(string value) => gameObject.CompareTag(value);

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            gameObject.GetComponentsInChildren<T>(includeInactive);

        internal T GetComponentInParent<T>() where T : Component
        {
            for (var t = transform; t is not null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }

                m_Enabled = value;
                if (value)
                {
                    Engine.WakeComponent(this);
                }
                else
                {
                    Engine.DisableComponent(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.Routines.RemoveAll(r => r.Owner == this);

        public void Invoke(string methodName, float time) => Engine.Invokes.Add((this, methodName, Time.time + time));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // No Awake or OnEnable is sent to the new instance, unlike Unity, which sends both
            // when it creates one.
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            Cloner.FillDefaults(instance, 0);
            return instance;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new();
        private Transform _parent;
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Hands this transform's pose, parent and children to target, which takes its place.
        /// </summary>
        internal Transform MoveInto(Transform target)
        {
            target.localPosition = localPosition;
            target.localRotation = localRotation;
            target.localScale = localScale;
            target._parent = _parent;
            if (_parent is not null)
            {
                _parent.Children[_parent.Children.IndexOf(this)] = target;
            }

            target.Children.AddRange(Children);
            Children.ForEach(c => c._parent = target);
            return target;
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root => _parent is null ? this : _parent.root;

        public int childCount => Children.Count;

        public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value, Vector3.up);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            _parent?.Children.Remove(this);
            _parent = newParent;
            newParent?.Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }

            if (gameObject.activeInHierarchy)
            {
                Engine.Wake(gameObject);
            }
        }

        internal void AttachQuietly(Transform newParent)
        {
            _parent = newParent;
            newParent.Children.Add(this);
        }

        internal void Detach()
        {
            _parent?.Children.Remove(this);
            _parent = null;
        }

        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

        public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation)
        {
            position = newPosition;
            rotation = newRotation;
        }

        public Vector3 TransformPoint(Vector3 point) => position + TransformVector(point);

        public Vector3 TransformVector(Vector3 vector) => rotation * Vector3.Scale(lossyScale, vector);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(rotation) * (point - position);
            var scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void LookAt(Vector3 worldPosition) =>
            rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }

    /// <summary>
    /// Adds nothing to Transform here, with none of Unity's rect, anchors, pivot or size, so code
    /// using it sees a plain transform.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
