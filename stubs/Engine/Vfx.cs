// Stand-in for the engine's visual effects (Unity VFX Graph): exposed values the host sets, Play,
// and binders updated every frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        /// <summary>
        /// Exposed floats and Vector3s, by name, as the host declared them.
        /// </summary>
        public List<string> floatNames = new();
        public List<float> floatValues = new();
        public List<string> vectorNames = new();
        public List<Vector3> vectorValues = new();

        /// <summary>
        /// Nothing is drawn.
        /// </summary>
        public void Play()
        {
        }

        public float GetFloat(string name) => floatNames.Contains(name) ? floatValues[floatNames.IndexOf(name)] : 0;

        public bool HasVector3(string name) => vectorNames.Contains(name);

        public void SetVector3(string name, Vector3 value)
        {
            if (HasVector3(name))
            {
                vectorValues[vectorNames.IndexOf(name)] = value;
            }
        }

        public Vector3 GetVector3(string name) => HasVector3(name) ? vectorValues[vectorNames.IndexOf(name)] : Vector3.zero;
    }
}

namespace UnityEngine.VFX.Utility
{
    [Serializable]
    public class ExposedProperty
    {
        [SerializeField] private string m_Name = "";

        public static implicit operator ExposedProperty(string name) => new() { m_Name = name };

        public static implicit operator string(ExposedProperty property) => property.m_Name;

        public override string ToString() => m_Name;
    }

    public class VFXBinderAttribute : Attribute
    {
        public VFXBinderAttribute(string menuPath)
        {
        }
    }

    public class VFXPropertyBindingAttribute : Attribute
    {
        public VFXPropertyBindingAttribute(params string[] editorTypes)
        {
        }
    }

    /// <summary>
    /// Updates its binding on the VisualEffect of its object every frame while IsValid.
    /// </summary>
    [RequireComponent(typeof(VisualEffect))]
    public abstract class VFXBinderBase : MonoBehaviour
    {
        public abstract bool IsValid(VisualEffect component);

        public abstract void UpdateBinding(VisualEffect component);

        private void Update()
        {
            var effect = GetComponent<VisualEffect>();
            if (IsValid(effect))
            {
                UpdateBinding(effect);
            }
        }
    }
}
