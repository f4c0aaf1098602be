/*
 * Fires the Wipe trigger on an animator and returns a clip length. The trigger name is hashed once
 * in Start.
 */
using UnityEngine;

public class UIWiper : MonoBehaviour
{
    public Animator animator;
    private const string TriggerName = "Wipe";
    private int wipeHash;

    void Start()
    {
        wipeHash = Animator.StringToHash(TriggerName);
    }

    /// <returns>animation length</returns>
    public float TriggerWipe()
    {
        animator.SetTrigger(wipeHash);
        return animator.GetCurrentAnimatorStateInfo(0).length;
    }
}
