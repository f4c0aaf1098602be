/*
 * Base for one-instance components: the first to wake becomes Instance, and any later copy
 * destroys its whole GameObject before registering.
 */
using UnityEngine;

namespace Utility.Manager
{
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour
 where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    public virtual void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = GetComponent<T>();
    }
}
}
