/*
 * VFX property binder that copies an external Target's world position into a Vector3 property of a
 * VisualEffect, registered under Transform/PositionExternal.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.VFX;
using UnityEngine.VFX.Utility;

namespace YeetDrinkDown
{
    [VFXBinder("Transform/PositionExternal")]
    class VFXPositionBinderExternal : VFXBinderBase
    {
        [VFXPropertyBinding("UnityEditor.VFX.Position", "UnityEngine.Vector3")]
        [SerializeField, FormerlySerializedAs("m_Parameter")]
        protected ExposedProperty m_Property = "Position";
        public string Property { get { return m_Property; } set { m_Property = value; } }

        public Transform Target = null;

        public override bool IsValid(VisualEffect component)
        {
            // Requires a Target and a Vector3 property of that name on the effect.
            return Target != null && component.HasVector3(m_Property);
        }

        public override void UpdateBinding(VisualEffect component)
        {
            component.SetVector3(m_Property, Target.transform.position);
        }

        public override string ToString()
        {
            return string.Format("Position : '{0}' -> {1}", m_Property, Target == null ? "(null)" : Target.name);
        }
    }
}
