/*
 * Gives a projectile that enters this trigger an instant velocity boost in a direction set in the
 * object's local space, then pulses a visualiser object's scale. The editor gizmo draws the boost
 * direction as a ray.
 */
using UnityEngine;

namespace YeetDrinkDown
{
    public class DirectedBooster : MonoBehaviour
    {
        private const string ProjectileTag = "YeetDrinkDownProjectile";

        public Vector3 boostDirection = Vector3.up;
        public float boostStrength = 25f;
        public bool showGizmos = true;
        public Color directionColor = Color.red;

        public float directionLength = 2f;

        public GameObject visualiser;

        private Vector3 _startingScale;

        private void Start()
        {
            _startingScale = visualiser.transform.localScale;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag(ProjectileTag))
            {
                var rb = other.attachedRigidbody;
                if (rb)
                {
                    // TransformVector applies the object's scale as well as its rotation, so a
                    // uniform scale of 2 doubles the boost (25 becomes 50).
                    var forceToAdd = transform.TransformVector(boostDirection.normalized) * boostStrength;
                    rb.velocity += forceToAdd;
                    // The first tween grows the visual to 110% over 0.25 s, and the second waits
                    // those 0.25 s and then shrinks it back, so a pulse lasts 0.5 s.
                    LeanTween.scale(visualiser, _startingScale * 1.1f, 0.25f).setEase(LeanTweenType.easeOutBounce);
                    LeanTween.scale(visualiser, _startingScale, 0.25f).setDelay(0.25f).setEase(LeanTweenType.easeOutBounce);
                }
            }
        }

        private void OnDrawGizmos()
        {
            DrawGizmos();
        }

        private void DrawGizmos()
        {
            if (showGizmos)
            {
                Gizmos.color = directionColor;
                var startPos = transform.position;
                // Unlike the boost, this uses the unnormalized direction, so the drawn length
                // scales with the vector's magnitude times directionLength.
                var rayDir = transform.TransformVector(boostDirection) * directionLength;
                Gizmos.DrawRay(startPos, rayDir);
            }
        }
    }
}
