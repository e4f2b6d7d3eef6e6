using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RNRTriggerSpawner : MonoBehaviour
{
    public RNRLevelData LevelData;

    public List<GameObject> SpawnedObjects = new List<GameObject>();

    /// <summary>
    /// Maximum amount this tirgger can spawn
    /// </summary>
    public int MaxCount = 10;

    private int _pendingSpawnCount;

    public List<RNRSpawnInfo> SpawnInfos = new List<RNRSpawnInfo>();

    public GameObject SpawnParticle;

    public AudioClip SpawnSound;

    public float ParticleZOffset = 3;

    public bool IsDestroySpawnedObjects;

    // Update is called once per frame
    void Update()
    {
        // Remove All Spawned Objects That Are Null
        for (int i = (SpawnedObjects.Count - 1); i >= 0; i--)
        {
            // Iterating backwards lets entries be removed without skipping the next one; a null
            // check here also catches destroyed Unity objects.
            GameObject go = SpawnedObjects[i];
            if (go == null)
            {
                SpawnedObjects.Remove(go);
            }
        }
    }

    void OnDisable()
    {
        // Deactivating the object ends the waiting coroutines, so their spawns never come.
        if (!gameObject.activeInHierarchy)
        {
            _pendingSpawnCount = 0;
        }
    }

    [RNRMessengable]
    public void SpawnObjects()
    {
        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            // Ensure Max Count Is Not Exceeded
            if (SpawnedObjects.Count + _pendingSpawnCount < MaxCount)
            {
                RNRSpawnInfo info = SpawnInfos[i];
                info.Reset();
                _pendingSpawnCount++;
                // Each info gets its own coroutine, so infos wait their own Time in parallel
                // rather than one after another.
                StartCoroutine("SpawnObjectAfterDelay", info);
            }
        }
    }

    IEnumerator SpawnObjectAfterDelay(RNRSpawnInfo aSpawnInfo)
    {
        yield return new WaitForSeconds(aSpawnInfo.Time);
        _pendingSpawnCount--;

        SpawnedObjects.Add(aSpawnInfo.SpawnObject(LevelData, SpawnParticle, SpawnSound, true, IsDestroySpawnedObjects));
        if (SpawnParticle != null)
        {
            // The particle is moved ParticleZOffset units towards negative z from the spawn point.
            Instantiate(SpawnParticle, aSpawnInfo.Transform.position - (Vector3.forward * ParticleZOffset), Quaternion.identity);
        }
    }
}
