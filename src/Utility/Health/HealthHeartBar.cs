/*
 * Shows a number of hearts by clearing all children of this object and creating count copies of
 * the heart prefab under it.
 */
using UnityEngine;

namespace Utility.Health
{
    [ExecuteInEditMode]
    public class HealthHeartBar : MonoBehaviour
    {
        public GameObject heartPrefab;

        public void DisplayHearts(int count)
        {
            foreach (Transform child in this.transform)
            {
                Destroy(child.gameObject);
            }
            for (int i = 0; i < count; i++)
            {
                Instantiate(heartPrefab).transform.SetParent(this.transform);
            }
        }
    }
}
