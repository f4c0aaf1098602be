/*
 * Moves this object each frame around a target, or around the world origin when target is null, on
 * a circle of circleRadius raised by elevationOffset. Awake seeds the angle from startAngle in
 * degrees. LateUpdate then places the object at the current angle, optionally turns it to face the
 * target, and advances the angle by rotationSpeed degrees per second.
 */
using UnityEngine;

namespace BrareNix.Utility
{
    // That is the right way to spell "Orbit" :)
    public class CircleAround : MonoBehaviour
    {
        [SerializeField]
        bool drawGizmos = true;
        public Transform target;
        public float circleRadius = 1.0f;
        public float rotationSpeed = 1.0f;
        public float elevationOffset;


        [Range(0, 360)] public float startAngle;
        public bool useTargetCoordinateSystem;
        public bool lookAtTarget;
        float _angle;

        void Awake()
        {
            _angle = startAngle;
        }

        void LateUpdate()
        {
            var targetPosition = target != null ? target.position : Vector3.zero;

            var newOffset = ComputePositionOffset(_angle);
            transform.position = targetPosition + newOffset;

            if (lookAtTarget)
                transform.rotation = Quaternion.LookRotation(targetPosition - transform.position,
                    target == null ? Vector3.up : target.up);

            _angle += Time.deltaTime * rotationSpeed;
        }

        Vector3 ComputePositionOffset(float a)
        {
            // Convert degree to radian
            a *= Mathf.Deg2Rad;

            var offset = new Vector3(Mathf.Cos(a) * circleRadius, elevationOffset, Mathf.Sin(a) * circleRadius);
            // TransformVector applies the target's rotation and scale, so the circle tilts and
            // stretches along with the target.
            if (target != null && useTargetCoordinateSystem) offset = target.TransformVector(offset);

            return offset;
        }
    }
}
