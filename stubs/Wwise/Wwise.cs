// Stand-in for Wwise (sound): plays nothing and records every call in order.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    /// <summary>
    /// Every event, switch, RTPC value and bank unload, in order.
    /// </summary>
    public static readonly List<string> Log = new();

    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        Log.Add("PostEvent " + eventName);
        return (uint)Log.Count;
    }

    public static void SetSwitch(string switchGroup, string switchState, GameObject gameObject) =>
        Log.Add($"SetSwitch {switchGroup} {switchState}");

    public static void SetRTPCValue(string name, float value) => Log.Add($"SetRTPCValue {name} {value}");
}

public class AkBank : MonoBehaviour
{
    public string bankName = "";

    public void UnloadBank(GameObject gameObject) => AkSoundEngine.Log.Add("UnloadBank " + bankName);
}

namespace AK.Wwise
{
    [System.Serializable]
    public class Event
    {
        public string Name = "";

        public uint Post(GameObject gameObject) => AkSoundEngine.PostEvent(Name, gameObject);
    }
}
