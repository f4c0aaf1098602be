/*
 * Spawns random prefabs at random locations chosen from lists. A location is never reused within
 * one call, and a prefab is not reused either when uniqueSpawnables is set. Picked entries are
 * moved to side lists during the loop and moved back afterward, so the public lists hold the same
 * entries again after each call. Spawned objects join the base class list and can be removed at
 * random.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomSpawner : GenericBaseSpawner
{
    public List<GameObject> spawnables = new List<GameObject>();
    public List<Transform> spawnLocations = new List<Transform>();
    private List<GameObject> _usedSpawns = new List<GameObject>();
    private List<Transform> _usedLocations = new List<Transform>();
    public bool uniqueSpawnables;
    public float spawnAmount = 1;

    public override void Spawn()
    {
        if (active)
        {
            // A fractional amount rounds up: 2.5 runs three times, while places and spawnables
            // last.
            for (int i = 0; i < spawnAmount && spawnLocations.Count > 0 && spawnables.Count > 0; i++)
            {
                GameObject spawning = spawnables[GetRandom(spawnables)];
                Transform spawnLoc = spawnLocations[GetRandom(spawnLocations)];
                // Each object is placed as a child of its chosen location, whatever spawnAsChild
                // says.
                GameObject go = Instantiate(spawning, spawnLoc);
                _usedLocations.Add(spawnLoc);
                spawnLocations.Remove(spawnLoc);
                if (uniqueSpawnables)
                {
                    _usedSpawns.Add(spawning);
                    spawnables.Remove(spawning);
                }
                allSpawnedObjects.Add(go);

                go.AddComponent(typeof(SpawnedObject));
                go.GetComponent<SpawnedObject>().ParentSpawner = this;
            }

            // Restored entries are appended at the end, so the list order can change between
            // calls.
            ResetLists();
            onSpawn?.Invoke();
        }

        active = !spawnOnce;
    }

    private int GetRandom<T>(List<T> list)
    { 
        return Random.Range(0, list.Count);
    }

    public void DespawnRandom(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each pass removes one object, so later picks come from a shrinking list.
            int rand = Random.Range(0, allSpawnedObjects.Count);
            Despawn(allSpawnedObjects[rand]);
        }
    }

    private void ResetLists()
    {
        foreach (var s in _usedLocations)
        {
            spawnLocations.Add(s);
        }

        foreach (var l in _usedSpawns)
        {
            spawnables.Add(l);
        }

        _usedLocations.Clear();
        _usedSpawns.Clear();
    }
}
