/*
 * Calls Spawn on each listed spawner in list order, so a single call can start several spawners.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawnmanager : MonoBehaviour
{
    [SerializeField]private List<GenericBaseSpawner> AllSpawners;

    public void SpawnAll()
    {
        foreach (var spawner in AllSpawners)
        {
            spawner.Spawn();
        }
    }
}
