/*
 * Plays an eat particle effect at the food's position, then hides the food.
 */
using UnityEngine;

namespace BrareNix
{
    public class HeldFood : MonoBehaviour
    {
        [SerializeField] private ParticleSystem eatParticlePrefab;
        
        [ContextMenu("PerformEat")]
        public void PerformEat()
        {
            // Without a particle prefab only the hiding happens. The particle copy is destroyed
            // once its main duration has passed.
            if (eatParticlePrefab)
            {
                var eatParticles =
                    Instantiate(eatParticlePrefab, transform.position, Quaternion.identity);
                eatParticles.Play();
                Destroy(eatParticles.gameObject, eatParticles.main.duration);
            }
            gameObject.SetActive(false);
        }
    }
}
