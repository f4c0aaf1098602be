/*
 * Speeds up a projectile as it leaves contact with this object: with the default 1.2, a velocity
 * of 10 becomes 12, and the new speed keeps the bounce direction.
 */
using UnityEngine;

namespace YeetDrinkDown
{
    public class Bumper : MonoBehaviour
    {
        private const string ProjectileTag = "YeetDrinkDownProjectile";

        public float velocityModifier = 1.2f;

        private void OnCollisionExit(Collision other)
        {
            if (other.gameObject.CompareTag(ProjectileTag) && other.gameObject.TryGetComponent<Rigidbody>(out Rigidbody r))
            {
                r.velocity *= velocityModifier;
            }
        }
    }
}
