// Stand-in for the engine (Unity): serialization rules for Instantiate, AddComponent and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Public fields and [SerializeField] private ones, not static, readonly or [NonSerialized],
        /// down to the engine's own base classes.
        /// </summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                  BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsNotSerialized &&
                        (field.IsPublic || field.IsDefined(typeof(SerializeField))) && Serializable(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>
        /// Any value type counts here; Unity serializes a custom struct only when it is marked
        /// [Serializable].
        /// </summary>
        private static bool Serializable(Type type) =>
            type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType ||
            typeof(Object).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type) ||
            (type.IsArray && Serializable(type.GetElementType())) ||
            (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0])) ||
            (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType);

        /// <summary>
        /// Leaves no serialized event, list, array, [Serializable] class or string null.
        /// </summary>
        public static void FillDefaults(object target, int depth)
        {
            foreach (var field in SerializedFields(target.GetType()).Where(f => f.GetValue(target) == null))
            {
                var type = field.FieldType;
                if (type == typeof(string))
                {
                    field.SetValue(target, "");
                }
                else if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (!typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && depth < 7)
                {
                    // Nesting stops below seven levels here; Unity's serializer goes ten levels
                    // deep.
                    var value = Activator.CreateInstance(type, true);
                    FillDefaults(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        public static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation)
            where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = Engine.BuildQuietly(() => CloneObject(source, map));
            clone.name = source.name + "(Clone)";
            foreach (var (from, to) in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields(from, to, map);
            }

            if (parent != null)
            {
                clone.transform.AttachQuietly(parent);
            }

            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }

            Engine.Wake(clone);
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag };
            clone.SetActiveQuietly(source.activeSelf);
            if (source.transform is RectTransform)
            {
                clone.Components[0] = new RectTransform { gameObject = clone };
            }

            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.Components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = clone;
                clone.Components.Add(copy);
                map[component] = copy;
            }

            foreach (var child in source.transform.Children)
            {
                CloneObject(child.gameObject, map).transform.AttachQuietly(clone.transform);
            }

            return clone;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, CloneValue(field.GetValue(from), map));
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string or ValueType:
                    return value;
                case UnityEventBase:
                    return Activator.CreateInstance(value.GetType());
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(CloneValue(array.GetValue(i), map), i);
                    }

                    return copy;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(CloneValue(item, map));
                    }

                    return newList;
                default:
                    var instance = Activator.CreateInstance(value.GetType(), true);
                    CopyFields(value, instance, map);
                    return instance;
            }
        }
    }
}
