/*
 * Base for stats assets that reads and writes public fields by name through reflection.
 */
using System.Linq;
using UnityEngine;

namespace Utility.Stats
{
    [System.Serializable]
    public abstract class BaseStats: ScriptableObject
    {
        public T GetMember<T>(string name)
        {
            // The field type must equal T exactly; no match makes First throw
            // InvalidOperationException.
            return (T)GetType().GetFields().Where(x => x.FieldType == typeof(T) && x.Name == name).First().GetValue(this);
        }

        public void SetMember<T>(string name, T value)
        {
            GetType().GetFields().Where(x => x.FieldType == typeof(T) && x.Name == name).First().SetValue(this, value);
        }
    }
}
