/*
 * Keeps one persistent audio object across scene loads; a later duplicate destroys itself, and
 * only the kept instance unloads its Wwise bank when destroyed.
 */
using AK.Wwise;
using UnityEngine;

public class AudioManagerGlobal : MonoBehaviour
{
    public static AudioManagerGlobal Instance {get; private set;}

    private void Awake()
    {
        if (Instance != null && Instance != this) 
        {
            Destroy(this.gameObject);
        } else {
            Instance = this;
        }
        DontDestroyOnLoad(this);
    }

    private void OnDestroy()
    {
        if (Instance && Instance == this)
        {
            GetComponent<AkBank>().UnloadBank(gameObject);
        }
    }
}
