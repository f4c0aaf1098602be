/*
 * Spawns one player prefab per config at its spawn transform, tags each with a SpawnedObject
 * back-link, and records it in MetaGameManager.PlayerObjects under its controller's playerId.
 * Respawning first despawns the previous set, and despawning removes those entries and destroys
 * the objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility.Manager;

namespace YeetDrinkDown
{
    public class YeetDrinkDownPlayerSpawner : GenericBaseSpawner
    {
        public List<PlayerSpawnConfig> playerSpawnConfigs;

        private MetaGameManager _metaGameManager;
     
        private void Start()
        {
            _metaGameManager = MetaGameManager.Instance;
        }
        public override void Spawn()
        {
            // Fetched again in case Spawn runs before Start.
            _metaGameManager = MetaGameManager.Instance;
         
            if (active)
            {

                if (allSpawnedObjects.Count > 0)
                {
                    DespawnAll();
                }
             
                foreach (PlayerSpawnConfig psc in playerSpawnConfigs)
                {
                    var g = spawnAsChild
                        ? Instantiate(psc.playerPrefab, psc.spawnTransform.position, psc.spawnTransform.rotation,
                            psc.spawnTransform)
                        : Instantiate(psc.playerPrefab, psc.spawnTransform.position, psc.spawnTransform.rotation);

                    if (g.AddComponent(typeof(SpawnedObject)) is SpawnedObject s)
                    {
                        s.ParentSpawner = this;
                    }
                
                    var controller = g.GetComponent<YeetDrinkDownPlayerController>();
                    // Each prefab needs a YeetDrinkDownPlayerController; an existing entry for the
                    // same id is replaced.
                    if (_metaGameManager.PlayerObjects.ContainsKey(controller.playerId))
                    {
                        _metaGameManager.PlayerObjects[controller.playerId] = g;
                    }
                    else
                    {
                        _metaGameManager.PlayerObjects.Add(controller.playerId, g);
                    }


                    allSpawnedObjects.Add(g);
                }
              
                // onSpawn fires once for the whole set.
                onSpawn?.Invoke();
            }

            // With spawnOnce set, later Spawn calls do nothing.
            active = !spawnOnce;
        }
      

        public override void DespawnAll()
        {
            foreach (var controller in allSpawnedObjects.Select(x => x.GetComponent<YeetDrinkDownPlayerController>()).ToList())
            {
                controller.Cleanup();
                // Removal is by id, so the entry goes even if another object was stored under that
                // id.
                _metaGameManager.PlayerObjects.Remove(controller.playerId);
                Destroy(controller.gameObject);
                // onDespawn fires once per destroyed object, unlike onSpawn.
                onDespawn?.Invoke();
            }
            allSpawnedObjects.Clear();
           

        }
        
    }
}
