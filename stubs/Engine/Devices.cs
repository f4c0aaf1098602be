// Stand-in for the engine (Unity): display, camera, animator, materials, particles, lights, curves
// and gizmos. Nothing is drawn; each keeps what is set on it for the host and tests to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class Screen
    {
        /// <summary>
        /// The display's modes, set by the host.
        /// </summary>
        public static Resolution[] resolutions { get; set; } = Array.Empty<Resolution>();

        /// <summary>
        /// Settable here; in Unity currentResolution is read-only.
        /// </summary>
        public static Resolution currentResolution { get; set; } = new() { width = 1920, height = 1080, refreshRate = 60 };

        public static bool fullScreen { get; set; } = true;

        /// <summary>
        /// Takes effect at once here; Unity switches resolution only after the current frame has
        /// finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        private static int _level;

        public static void SetQualityLevel(int index) => _level = index;

        public static int GetQualityLevel() => _level;

        internal static void Reset() => _level = 0;
    }

    internal static class Display
    {
        public static void Reset()
        {
            Screen.resolutions = Array.Empty<Resolution>();
            Screen.currentResolution = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
            Screen.fullScreen = true;
            QualitySettings.Reset();
            Gizmos.Drawn.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        /// <summary>
        /// Perspective projection onto the display's current size; z is the depth in front.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // The size comes from the display's current resolution here; Unity projects onto the
            // camera's own pixel rectangle.
            var size = Screen.currentResolution;
            var halfHeight = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) * local.z;
            var halfWidth = halfHeight * size.width / size.height;
            return new Vector3((local.x / halfWidth + 1) / 2 * size.width, (local.y / halfHeight + 1) / 2 * size.height, local.z);
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<string, int> Ids = new();

        /// <summary>
        /// The current state's length, as the host set it.
        /// </summary>
        public float stateLength = 1;

        public readonly List<int> Triggers = new();

        /// <summary>
        /// Ids count up from 1 in the order names are first asked for, unlike Unity's fixed hash of
        /// the name.
        /// </summary>
        public static int StringToHash(string name)
        {
            if (!Ids.TryGetValue(name, out var id))
            {
                Ids[name] = id = Ids.Count + 1;
            }

            return id;
        }

        internal static string NameOf(int id) => Ids.First(i => i.Value == id).Key;

        public void SetTrigger(int id) => Triggers.Add(id);

        /// <summary>
        /// Ignores the layer and gives stateLength; Unity reports the state now playing on that
        /// layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new() { length = stateLength };
    }

    public static class Shader
    {
        /// <summary>
        /// Shares the Animator's table, so both give one id for a name; in Unity the two are
        /// separate.
        /// </summary>
        public static int PropertyToID(string name) => Animator.StringToHash(name);
    }

    public class Material : Object
    {
        private readonly Dictionary<int, Color> _colors = new();
        private readonly Dictionary<int, float> _floats = new();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            _colors = new Dictionary<int, Color>(source._colors);
            _floats = new Dictionary<int, float>(source._floats);
        }

        public Color color { get; set; } = Color.white;

        public void SetColor(int id, Color value) => _colors[id] = value;

        public Color GetColor(int id) => _colors.GetValueOrDefault(id);

        public void SetFloat(int id, float value) => _floats[id] = value;

        public float GetFloat(int id) => _floats.GetValueOrDefault(id);

        /// <summary>
        /// The name, colour and every colour and float set on it, for the host to print.
        /// </summary>
        public override string ToString() =>
            string.Join(", ", new[] { $"{name} {color}" }.Concat(_colors.Select(c => $"{Animator.NameOf(c.Key)} {c.Value}"))
                .Concat(_floats.Select(f => $"{Animator.NameOf(f.Key)} {f.Value:0.###}")));
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        /// <summary>
        /// Taking material leaves sharedMaterial unchanged here; in Unity the renderer then uses
        /// the copy and sharedMaterial returns it.
        /// </summary>
        private Material _material;

        /// <summary>
        /// The renderer's own copy of its material, made on first use.
        /// </summary>
        public Material material => _material ??= new Material(sharedMaterial);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private float duration = 1;

        public MainModule main => new(this);

        /// <summary>
        /// Nothing is drawn.
        /// </summary>
        public void Play()
        {
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) => _system = system;

            public float duration
            {
                get => _system.duration;
                set => _system.duration = value;
            }
        }
    }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// Straight lines between the keys the host gives; flat before the first and after the last.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = Array.Empty<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        /// <summary>
        /// Unity instead follows each key's tangents between keys.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0;
            }

            var next = Array.FindIndex(keys, k => k.time >= time);
            if (next <= 0)
            {
                return next == 0 ? keys[0].value : keys[^1].value;
            }

            var (a, b) = (keys[next - 1], keys[next]);
            return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
        }
    }

    public static class Gizmos
    {
        public static readonly List<string> Drawn = new();

        public static Color color { get; set; }

        public static void DrawRay(Vector3 from, Vector3 direction) => Drawn.Add($"ray {from} {direction} {color}");

        public static void DrawLine(Vector3 from, Vector3 to) => Drawn.Add($"line {from} {to} {color}");

        public static void DrawSphere(Vector3 center, float radius) => Drawn.Add($"sphere {center} {radius} {color}");
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down,
        None
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir;

        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        private void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        /// <summary>
        /// The object losing the selection hears OnDeselect with this event data.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData eventData)
        {
            if (selected == currentSelectedGameObject)
            {
                return;
            }

            var previous = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            if (previous)
            {
                foreach (var handler in previous.GetComponents<IDeselectHandler>())
                {
                    handler.OnDeselect(eventData);
                }
            }
        }
    }
}
