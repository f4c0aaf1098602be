/*
 * Instantiates a prefab at this object's transform, tags each copy with a SpawnedObject that
 * points back here, and tracks the copies so they can be destroyed singly or all at once.
 * Subclasses override Spawn and reuse the list and the events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GenericBaseSpawner : MonoBehaviour
{
    public bool spawnOnce = true;
    public bool spawnAsChild = true;
    [SerializeField] protected GameObject spawnObject;
    public List<GameObject> allSpawnedObjects = new List<GameObject>();
    protected bool active = true;
    public UnityEvent onSpawn;
    public UnityEvent onDespawn;

    [ContextMenu("Spawn")]
    public virtual void Spawn()
    {   
        if (active)
        {
            GameObject go = spawnAsChild ?
                Instantiate(spawnObject, transform) :
                Instantiate(spawnObject, transform.position, transform.rotation);
            go.AddComponent(typeof(SpawnedObject));
            go.GetComponent<SpawnedObject>().ParentSpawner = this;
            allSpawnedObjects.Add(go);
            onSpawn?.Invoke();
        }

        // This is set after every call, even one that spawned nothing, so with spawnOnce the first
        // call disables all later ones.
        active = !spawnOnce;
    }

    public virtual void DespawnAll()
    {
        foreach (var obj in allSpawnedObjects)
        {
            Destroy(obj);
            // This fires once for each destroyed object, not once for the batch.
            onDespawn?.Invoke();
        }
        allSpawnedObjects.Clear();
    }

    public virtual void Despawn(GameObject go)
    {
        allSpawnedObjects.Remove(go);
        Destroy(go);
        onDespawn?.Invoke();
    }
}
