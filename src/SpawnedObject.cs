/*
 * Marks a spawned object with a reference to the spawner that created it.
 */
using UnityEngine;

public class SpawnedObject : MonoBehaviour
{
    GenericBaseSpawner _parentSpawner;
    public GenericBaseSpawner ParentSpawner
    {
        get => _parentSpawner;
        set => _parentSpawner = value;
    }
}
