/*
 * Implements a thrown projectile that builds up a score multiplier while it flies: each bounce,
 * each hit with another projectile and each second spent rising adds to it. Start launches it from
 * its spawner and gives the spawner's player id to every child interactor. The multiplier switches
 * combo visual effects on or off by threshold each frame. The projectile returns to its spawner
 * when its lifetime ends or when DespawnMyself is called from outside, leaving a sound and a smoke
 * effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;
using Utility.Interaction;

namespace YeetDrinkDown
{
    [System.Serializable]
    public class ComboConfig
    {
        /// <summary>
        /// All three values are added to the modifier, never multiplied. From 1, two bounces give
        /// 1.2, and one projectile collision then gives 3.2.
        /// </summary>
        [Tooltip("applied modification on bounce detection, eg 0.1 = every bounce adds 10% more points")]
        public float bounceModifier = 0.1f;

        [Tooltip("applied modification on projectile-projectile collision detection, eg 2 = every projectile collision with another projectile doubles the cans points")]
        public float projectileCollisionModifier = 2f;

        [Tooltip("applied modification on airtime detection(positive y velocity) each second, eg 0.05 = 5% more points per second whilst flying upwards")]
        public float airtimeModifier = 0.05f;
    }
    
    /// <summary>
    /// Pairs a modifier threshold with an effect object that is active while the modifier is at or
    /// above that threshold.
    /// </summary>
    [System.Serializable]
    public class ComboVfxConfig
    {
        public float requiredModifier;
        public GameObject vfxInstance;
    }

    public class YeetDrinkDownProjectile : MonoBehaviour
    {
        private const string DurationPropertyName = "SmokeLifetime";
        
        [SerializeField]
        private float spawnForce = 20f;

        [SerializeField]
        private float torque = 100f;

        [SerializeField]
        private GameObject trailEffectPrefab;

        private VisualEffect _trailInstance;

        public VisualEffect poofPrefab;
        
        public float lifeTime = 5f;

        [Header("Combo Configuration")]
        public ComboConfig comboConfig;

        [Header("Combo VFX Configuration")]
        public List<ComboVfxConfig> comboVfxConfig;

        /// <summary>
        /// Starts at 1 and is never reduced. NPC targets read it through CurrentPointModifier to
        /// scale their points.
        /// </summary>
        private float _currentPointModifier = 1f;
        private float _timer;
        private Rigidbody _rigidBody;
        private YeetDrinkDownProjectileSpawner _mySpawner;
        private List<BasicInteractor> _interactors;

        public float CurrentPointModifier => _currentPointModifier;

        private void Awake()
        {
            if (trailEffectPrefab)
            {
                // The trail is a separate object that only follows this transform, so
                // DespawnMyself must destroy it explicitly.
                _trailInstance = Instantiate(trailEffectPrefab).GetComponent<VisualEffect>();
                _trailInstance.GetComponent<VFXPositionBinderExternal>().Target = transform;
            }
        }
        
        private void Start()
        {
            // The parent spawner must be a YeetDrinkDownProjectileSpawner, or this cast throws.
            _mySpawner = (YeetDrinkDownProjectileSpawner)GetComponent<SpawnedObject>().ParentSpawner;
            _rigidBody = GetComponent<Rigidbody>();
            // Launches with one impulse along the local right axis and spins it about the z axis.
            var forceToAdd = transform.right * spawnForce;
            _rigidBody.AddForce(forceToAdd, ForceMode.Impulse);
            _rigidBody.AddTorque(0, 0, torque, ForceMode.Impulse);
            _interactors = new List<BasicInteractor>(GetComponentsInChildren<BasicInteractor>());
            // Gives the spawner's player id to every child interactor, so hits are scored for the
            // player who threw the projectile.
            _interactors.ForEach(x => x.playerId = _mySpawner.playerId);

            _timer = lifeTime;
        }

        private void OnCollisionEnter(Collision collision)
        {
            // Hitting an object with the same tag counts as a projectile collision, and anything
            // else counts as a bounce.
            if (collision.gameObject.CompareTag(gameObject.tag))
            {
                _currentPointModifier += comboConfig.projectileCollisionModifier;
                return;
            }

            _currentPointModifier += comboConfig.bounceModifier;
        }

        private void Update()
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                DespawnMyself();
            }
            HandleModifierVfx();
        }

        private void FixedUpdate()
        {
            HandleAirtimeModifier();
        }

        public void DespawnMyself()
        {
            SpawnPoof();
            _mySpawner.Despawn(gameObject);
            if (_trailInstance)
            {
                Destroy(_trailInstance.gameObject);
            }
        }

        private void HandleModifierVfx()
        {
            // Each entry is checked on its own, so every effect whose threshold has been reached
            // is active at once.
            foreach (var config in comboVfxConfig)
            {
                if (_currentPointModifier >= config.requiredModifier)
                {
                    config.vfxInstance.SetActive(true);
                }
                else
                {
                    config.vfxInstance.SetActive(false);
                }
            }
        }

        private void HandleAirtimeModifier()
        {
            // Runs in FixedUpdate, where deltaTime is the fixed step, so a second of rising adds
            // airtimeModifier, 0.05 by default.
            if (_rigidBody.velocity.y > 0)
            {
                _currentPointModifier += comboConfig.airtimeModifier * Time.deltaTime;
            }
        }
        
        private void SpawnPoof()
        {
            AkSoundEngine.PostEvent("Bottle_poof", gameObject);
            // Deactivating first hides the projectile and stops its Update before the spawner
            // takes it back.
            gameObject.SetActive(false);
            var poof = Instantiate(poofPrefab, transform.position, Quaternion.identity);
            poof.Play();
            // The poof object is destroyed after the duration read from its "SmokeLifetime"
            // property.
            Destroy(poof.gameObject, poof.GetFloat(DurationPropertyName));
        }
    }
}
