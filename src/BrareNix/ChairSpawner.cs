/*
 * Places the chairs for each round at one randomly chosen group of three seat points, and ends the
 * round when all of them are taken. Round 1 gets three chairs, round 2 two and round 3 one. Each
 * Spawn destroys the previous chairs first. Update polls the chairs every frame and calls the game
 * manager's HandleRoundOver once none is free.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace BrareNix
{
    [System.Serializable]
    public class ChairConfig
    {
        public Transform chair1;
        public Transform chair2;
        public Transform chair3;
    }
    
    
    public class ChairSpawner : BaseSpawner
    {
        public List<ChairConfig> chairSpawningGroups;
        public GameObject chairPrefab;

        /// <summary>
        /// Builds a new filtered list on every access.
        /// </summary>
        public List<Chair> CurrentlyActiveChairs => _oldChairs.Where(x => !x.IsPickedUp()).ToList();
        
        private List<Chair> _oldChairs = new();

        private void Update()
        {
            // TrueForAll is also true for an empty list, so chairs must exist whenever this
            // component is enabled.
            if (_oldChairs.TrueForAll(x => x.IsPickedUp()))
            {
                BrareNixGameManager.Instance.HandleRoundOver();
            }
        }
        public Chair FindClosestActiveChairToPosition(Vector3 worldPosition)
        {
            Chair closestChair = null;
            // Squared distances keep the same order without a square root. The result stays null
            // if every chair is taken.
            var closestDistance = float.MaxValue;
            
            foreach (var chair in _oldChairs)
            {
                if (!chair.IsPickedUp())
                {
                    var distance = (chair.transform.position - worldPosition).sqrMagnitude;
                    
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closestChair = chair;
                    }
                }
            }
            
            return closestChair;
        }

        public override void Spawn(int round)
        {
            foreach (var chair in _oldChairs)
            {
                Destroy(chair.gameObject);
            }

            _oldChairs.Clear();

            // A new group is drawn each round from all configured groups.
            var chairs = chairSpawningGroups[Random.Range(0, chairSpawningGroups.Count)];
            
            // Example: round 2 adds chair3 and chair2. A round above 3 adds none.
            if (round <= 3)
            {
                _oldChairs.Add(Instantiate(chairPrefab, chairs.chair3.position, chairs.chair3.rotation).GetComponent<Chair>());
            }
            if (round <= 2)
            {
                _oldChairs.Add(Instantiate(chairPrefab, chairs.chair2.position, chairs.chair2.rotation).GetComponent<Chair>());
            }
            if (round == 1)
            {
                _oldChairs.Add(Instantiate(chairPrefab, chairs.chair1.position, chairs.chair1.rotation).GetComponent<Chair>());
            }
        }
    }
}
