/*
 * Moves a payload back and forth between two transforms at a constant rate, blending both position
 * and rotation, in a coroutine timed by physics steps. A Rigidbody is moved with MovePosition and
 * MoveRotation, and any other object has its transform set directly. A sound plays at each end of
 * the path.
 */
using System.Collections;
using UnityEngine;

namespace YeetDrinkDown
{
    public class LinearPingPongFollow : MonoBehaviour
    {
        public Transform transformA;
        public Transform transformB;

        [Tooltip("How long this object takes to move from A to B")]
        public float oneWayDuration = 2f;

        [Range(0f, 1f)] [Tooltip("Where the object starts, normalized between 0-1 between the objects: eG 0.5 = in the middle between A and B")]
        public float startPosition = 0.5f;

        [Tooltip("The object to be moved")]
        public GameObject payload;

        public bool showGizmos = true;
        public float handleSize = 0.1f;
        public Color handleColor = Color.red;
        public Color lineColor = Color.green;

        private Rigidbody _rigidbody;

        private void Start()
        {
            _rigidbody = payload.GetComponent<Rigidbody>();
            StartCoroutine(PingPong());
        }

        private void OnDrawGizmos()
        {
            DrawGizmos();
        }

        private IEnumerator PingPong()
        {
            // Begins partway along the path: with a duration of 2 and startPosition 0.5, elapsed
            // starts at 1, so progress begins at 0.5.
            var timeElapsed = oneWayDuration * startPosition;
            var from = transformA;
            var to = transformB;

            // The loop never ends on its own, because elapsed is reset to 0 whenever it reaches
            // the duration.
            while (timeElapsed <= oneWayDuration)
            {
                var progress = timeElapsed / oneWayDuration;
                var newPos = Vector3.Lerp(from.position, to.position, progress);
                var newRotation = Quaternion.Slerp(from.rotation, to.rotation, progress);
                // Checked each step so the payload is moved with the Rigidbody's methods when it
                // has one, and through its transform when it does not.
                if (_rigidbody)
                {
                    _rigidbody.MovePosition(newPos);
                    _rigidbody.MoveRotation(newRotation);
                }
                else
                {
                    payload.transform.position = newPos;
                    payload.transform.rotation = newRotation;
                }

                // Advances by the fixed timestep and waits for the next physics step, so one leg
                // lasts oneWayDuration seconds of physics time.
                timeElapsed += Time.fixedDeltaTime;
                yield return new WaitForFixedUpdate();
                // At the end of a leg the endpoints swap, so the next leg runs from the old target
                // back to the old start.
                if (timeElapsed >= oneWayDuration)
                {
                    AkSoundEngine.PostEvent("ydd_env_Platform", gameObject);

                    timeElapsed = 0;
                    (from, to) = (to, from);
                }
            }
        }

        private void DrawGizmos()
        {
            if (showGizmos && transformA && transformB)
            {
                Gizmos.color = lineColor;
                Gizmos.DrawLine(transformA.position, transformB.position);

                Gizmos.color = handleColor;
                Gizmos.DrawSphere(transformA.position, handleSize);
                Gizmos.DrawSphere(transformB.position, handleSize);
            }
        }
    }
}
