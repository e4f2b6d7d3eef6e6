/*
 * Releases shrapnel spread over ShrapnelSpawnLength or all at once. Spawning starts in Start, on
 * the linked explosive's ExplosionTriggered event, or through BeginShrapnelSpawn. Update releases
 * one piece each time the timer passes the next due time, and SpawnShrapnel ends the run by
 * destroying the bomb or by stopping.
 */
using UnityEngine;

/// <summary>
/// When triggered, spawns pieces of shrapnel based on the given parameters
/// </summary>
public class RNRShrapnelBomb : MonoBehaviour 
{
    public GameObject ShrapnelPrefab;
    public float ShrapnelToSpawn = 8;
    public bool IsRandomDirection;
    public float ShrapnelSpawnLength;
    public bool IsBeginOnStart;

    public float ShrapnelOffsetMin = 0.01f;
    public float ShrapnelOffsetMax = 0.1f;

    public RNRExplosive Explosive;

    public bool IsDestroyWhenDone;

    private bool _isSpawningShrapnel;
    private int _shrapnelSpawned;
    private float _timer;
    private float _shrapnelInterval;

    void Start()
    {
        // Sets the spacing between pieces: 8 pieces over 0.4 seconds gives one every 0.05 seconds.
        _shrapnelInterval = ShrapnelSpawnLength / ShrapnelToSpawn;
            
        if (IsBeginOnStart)
        {
            BeginShrapnelSpawn();
        }

        if (Explosive != null)
            Explosive.ExplosionTriggered += BeginShrapnelSpawn;
    }

    void Update()
    {
        if (!_isSpawningShrapnel)
            return;

        if (_timer > _shrapnelInterval * (_shrapnelSpawned))
        {
            SpawnShrapnel();
        }

        _timer += Time.deltaTime;
    }

    private void SpawnShrapnel()
    {
        // Without randomness the angles step by 360 / ShrapnelToSpawn, 45 for 8 pieces. Either
        // direction is flattened to the XY plane before use.
        Vector3 shrapnelDirection = IsRandomDirection ? Random.insideUnitSphere : UnityHelper.AngleToXYVector((360f / ShrapnelToSpawn) * (_shrapnelSpawned));
        shrapnelDirection.z = 0;
        Vector3 spawnOffset = transform.position + (shrapnelDirection.normalized * Random.Range(ShrapnelOffsetMin, ShrapnelOffsetMax));
        GameObject shrapnel = (GameObject)Instantiate(
            ShrapnelPrefab,
            spawnOffset,
            RNRHelper.GetZRotation(shrapnelDirection));

        _shrapnelSpawned++;
        if (_shrapnelSpawned >= ShrapnelToSpawn)
        {
            if (IsDestroyWhenDone)
                GameObject.Destroy(gameObject);
            else
                _isSpawningShrapnel = false;
        }
    }

    public void BeginShrapnelSpawn()
    {
        // A zero or negative length skips the timer and spawns every piece in this call.
        if (ShrapnelSpawnLength <= 0)
        {
            for (int i = 0; i < ShrapnelToSpawn; i++)
                SpawnShrapnel();
        }
        else
        {
            _isSpawningShrapnel = true;
            _timer = 0;
        }
    }
}
