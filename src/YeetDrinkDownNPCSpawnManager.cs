/*
 * Switches a random spawner between spawning and clearing on timers. After spawnInterval seconds
 * it spawns and starts counting down despawnInterval, then it clears everything and switches back.
 * A Wwise open event is posted through the spawner's onSpawn event, and a close event is posted on
 * each clear.
 */
using UnityEngine;

public class YeetDrinkDownNPCSpawnManager : MonoBehaviour
{
    [SerializeField] private RandomSpawner npcSpawners;
#pragma warning disable
    [SerializeField] private float spawnInterval = 1f;
    [SerializeField] private float despawnInterval = 7f;
#pragma warning restore
    [Tooltip("Time before things spawn")] private float _spawnTimer;
    [Tooltip("Time before things despawn")] private float _despawnTimer;
    private bool _spawnMode = true;

    void Start()
    {
        npcSpawners.onSpawn.AddListener(OnSpawn);
        _despawnTimer = despawnInterval;
        _spawnTimer = spawnInterval;
    }

    void Update()
    {
        if (_spawnMode)
        {
            _spawnTimer -= Time.deltaTime;
        }
        else
        {
            _despawnTimer -= Time.deltaTime;
        }

        // Only the active timer counts down, so each check fires at most once per phase. With the
        // defaults, the first spawn comes 1 s after start and the clear follows 7 s later.
        if (_spawnTimer <= 0)
        {
            npcSpawners.Spawn();
            _spawnTimer = spawnInterval;
            _spawnMode = false;
        }

        if (_despawnTimer <= 0)
        {
            npcSpawners.DespawnAll();
            _despawnTimer = despawnInterval;
            _spawnMode = true;
            AkSoundEngine.PostEvent("ydd_env_NPCSPAWN_close", gameObject);
        }
    }

    public void ResetSpawns()
    {
        npcSpawners.DespawnAll();
        npcSpawners.Spawn();
    }

    void OnSpawn()
    {
        AkSoundEngine.PostEvent("ydd_env_NPCSPAWN_open", gameObject);
    }
}
