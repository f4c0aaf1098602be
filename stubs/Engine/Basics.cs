// Stand-in for the engine (Unity): attributes, events, Debug, Application, keyboard and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type Type;
        public RequireComponent(Type type) => Type = type;
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class ColorUsageAttribute : Attribute
    {
        public ColorUsageAttribute(bool showAlpha, bool hdr)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public static class Debug
    {
        /// <summary>
        /// Everything logged, in order, for the host and tests to read.
        /// </summary>
        public static readonly List<string> Logged = new();

        /// <summary>
        /// The context argument is ignored here; Unity uses it to highlight the object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context = null) => Write(message);

        /// <summary>
        /// The Warning: prefix comes from this stub; Unity marks warnings by their log type
        /// instead.
        /// </summary>
        public static void LogWarning(object message, Object context = null) => Write("Warning: " + message);

        private static void Write(object message)
        {
            Logged.Add(message?.ToString());
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag; Unity shuts the player down.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;

        public static string streamingAssetsPath
        {
            get
            {
                // Unity gives the project's StreamingAssets folder and creates nothing; this stub
                // takes STREAMING_ASSETS or a temp folder and creates it.
                var path = Environment.GetEnvironmentVariable("STREAMING_ASSETS") ??
                           Path.Combine(Path.GetTempPath(), "StreamingAssets");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>
    /// Only these five keys exist here, unlike Unity's full key set.
    /// </summary>
    public enum KeyCode
    {
        E,
        G,
        I,
        R,
        Escape
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Pressed = new();

        public static bool GetKeyDown(KeyCode key) => Pressed.Contains(key);

        /// <summary>
        /// The host presses a key: down for the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key) => Pressed.Add(key);

        internal static void ClearFrame() => Pressed.Clear();
    }

    /// <summary>
    /// Writes and reads public and [SerializeField] fields of [Serializable] types, as the engine
    /// does; dictionaries and properties are left out.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object value) => Write(value).ToJsonString();

        public static T FromJson<T>(string json) => (T)Read(JsonNode.Parse(json), typeof(T));

        private static JsonNode Write(object value)
        {
            switch (value)
            {
                case string or bool or int or float or double or long:
                    return JsonValue.Create(value);
                case Enum:
                    return JsonValue.Create(Convert.ToInt32(value));
                case IList list:
                    return new JsonArray(list.Cast<object>().Select(Write).ToArray());
                default:
                    var node = new JsonObject();
                    foreach (var field in Cloner.SerializedFields(value.GetType()).Where(f => !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)))
                    {
                        node[field.Name] = Write(field.GetValue(value));
                    }

                    return node;
            }
        }

        private static object Read(JsonNode node, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.ToObject(type, node.GetValue<int>());
            }

            if (type.IsPrimitive || type == typeof(string))
            {
                return Convert.ChangeType(node.GetValue<object>().ToString(), type, System.Globalization.CultureInfo.InvariantCulture);
            }

            // A top-level JSON array is read here too; Unity's FromJson accepts only an object at
            // the top.
            if (node is JsonArray array)
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in array)
                {
                    list.Add(Read(item, element));
                }

                if (!type.IsArray)
                {
                    return list;
                }

                var result = Array.CreateInstance(element, list.Count);
                list.CopyTo(result, 0);
                return result;
            }

            var instance = Activator.CreateInstance(type, true);
            foreach (var field in Cloner.SerializedFields(type).Where(f => node[f.Name] != null))
            {
                field.SetValue(instance, Read(node[field.Name], field.FieldType));
            }

            return instance;
        }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>
    /// The old name is dropped; Unity's serializer uses it to load data saved under that name.
    /// </summary>
    public class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<in T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    /// <summary>
    /// Listeners added at run time, called in the order they were added.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _listeners = new();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void RemoveListener(UnityAction call) => _listeners.Remove(call);

        public void Invoke() => _listeners.ToList().ForEach(l => l());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _listeners = new();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

        public void RemoveListener(UnityAction<T0> call) => _listeners.Remove(call);

        public void Invoke(T0 arg0) => _listeners.ToList().ForEach(l => l(arg0));
    }
}
