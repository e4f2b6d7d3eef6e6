/*
 * On each AttemptSpawn call, rolls once against SpawnChance. On success it spawns every entry in
 * SpawnInfos as a secondary object, using the shared particle and sound. IsSingleSpawn stops it
 * after the first successful roll.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRChanceSpawner : MonoBehaviour
{
    public RNRLevelData LevelData;
    public GameObject SpawnParticle;

    public float SpawnChance = 0.5f;

    public float MinRespawnTime = 100f;

    public List<RNRSpawnInfo> SpawnInfos = new List<RNRSpawnInfo>();

    public AudioClip SpawnSound;

    public bool IsDestroySpawnedObjects;
    public bool IsSingleSpawn = true;

    private bool _hasSpawned;

    [RNRMessengableAttribute]
    public void AttemptSpawn()
    {
        if( IsSingleSpawn && _hasSpawned )
        {
            return;
        }

        // Random.value lies in [0,1]. With SpawnChance 0.5, a roll of 0.7 aborts and a roll of 0.3
        // spawns.
        if( Random.value > SpawnChance )
        {
            return;
        }

        for( int i = 0; i < SpawnInfos.Count; i++ )
        {
            RNRSpawnInfo info = SpawnInfos[i];
            // In repeat mode each entry is reset first, so a previously spawned object is
            // destroyed unless its sprite is visible.
            if( !IsSingleSpawn )
            {
                info.Reset();
            }

            info.SpawnObject(LevelData, SpawnParticle, SpawnSound, true, IsDestroySpawnedObjects);
        }

        _hasSpawned = true;
    }
}
