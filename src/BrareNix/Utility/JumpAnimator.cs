/*
 * Moves a given object from one transform to another along a quadratic Bézier arc, blending its
 * rotation over jumpDuration seconds. The arc's control point sits jumpHeight above the midpoint
 * of the two positions. JumpFromTo stops any running jump before starting the coroutine, which
 * snaps the object to the end pose and fires jumpComplete when it finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace BrareNix.Utility
{
    public class JumpAnimator : MonoBehaviour
    {
        public float jumpHeight = 1f;
        public float jumpDuration = 3;
        public UnityEvent jumpComplete;

        public void JumpFromTo(GameObject go, Transform startTransform, Transform endTransform)
        {
            StopAllCoroutines();
            StartCoroutine(Jump(go, startTransform, endTransform));
        }

        private IEnumerator Jump(GameObject go, Transform startTransform, Transform endTransform)
        {
            var handlePosition = Vector3.Lerp(startTransform.position, endTransform.position, 0.5f);
            handlePosition.y += jumpHeight;

            var t = 0f;


            while (t < 1.0f)
            {
                go.transform.position = Vector3.Lerp(
                    Vector3.Lerp(startTransform.position, handlePosition, t),
                    Vector3.Lerp(handlePosition, endTransform.position, t), t);

                go.transform.rotation = Quaternion.Lerp(startTransform.rotation, endTransform.rotation, t);
                yield return null;
                t += Time.deltaTime / jumpDuration;
            }

            // The loop exits once t passes 1 without placing the object at t = 1, so this snap
            // puts it exactly at the end pose.
            go.transform.SetPositionAndRotation(endTransform.position, endTransform.rotation);

            jumpComplete.Invoke();
        }
    }
}
