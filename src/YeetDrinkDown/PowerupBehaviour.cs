/*
 * Launches a spinning power-up in a random direction at a fixed speed and destroys it after
 * lifetime seconds.
 */
using UnityEngine;

namespace YeetDrinkDown
{
    [RequireComponent(typeof(Rigidbody))]
    public class PowerupBehaviour : MonoBehaviour
    {
        public float speed = 5;

        public float lifetime = 15;

        private float _torqueSpeed = 0.25f;

        private Vector3 _travelDirection;
        private Rigidbody _rigidbody;
        private float _timer;

        private void Start()
        {
            // insideUnitCircle gives a Vector2, so the direction lies in the XY plane with z equal
            // to 0.
            _travelDirection = Random.insideUnitCircle.normalized;
            _rigidbody = GetComponent<Rigidbody>();
            _rigidbody.AddTorque(0, _torqueSpeed, 0, ForceMode.Impulse);
            _rigidbody.velocity = _travelDirection * speed;
        }

        private void Update()
        {
            _timer += Time.deltaTime;
            // The timer counts up from 0, so with the default lifetime of 15 the object is
            // destroyed after 15 seconds.
            if (_timer >= lifetime)
            {
                Destroy(gameObject);
            }
        }
    }
}
