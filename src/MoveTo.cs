/*
 * Tweens this object to a world position with LeanTween, then fires onTargetReached and, if
 * deleteAtEnd is set, destroys the object after a delay. When animateOnStart is set, Start begins
 * the move toward targetTransform.
 */
using UnityEngine;
using UnityEngine.Events;

public class MoveTo : MonoBehaviour
{
    [SerializeField] private bool animateOnStart = true;
    [SerializeField] private Transform targetTransform;
    [SerializeField] private float duration = 2f;
    public LeanTweenType easingFunction = LeanTweenType.linear;

    [SerializeField] private bool deleteAtEnd = true;
    [SerializeField] private float secondsBeforeDestroy = 1f;
    public UnityEvent onTargetReached = new UnityEvent();

    void Start()
    {
        if (animateOnStart)
        {
            MoveToTarget(targetTransform.position);
        }
    }

    public UnityEvent MoveToTarget(Vector3 targetPosition)
    {
        gameObject.LeanMove(targetPosition, duration).setEase(easingFunction)
            .setOnComplete(() =>
                {
                    onTargetReached.Invoke();
                    if (deleteAtEnd)
                    {
                        Destroy(gameObject, secondsBeforeDestroy);
                    }
                }
            );
        // Every call returns the same event field, so listeners added to it stay attached for
        // later moves.
        return onTargetReached;
    }
}
