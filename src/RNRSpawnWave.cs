/*
 * Runs a timed sequence of spawn entries for an RNRWaveSpawner, which calls Update each frame.
 * Each entry fires once the wave timer passes StartDelay plus its Time, at most one entry per
 * frame. Spawned objects are added to the spawner's list. The wave completes after the last entry.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RNRSpawnWave
{
    public string Name = string.Empty;

    public bool IsShowWave = false;

    public float StartDelay = 1f;

    private int _index = 0;
    private float _timer = 0f;

    public List<RNRSpawnInfo> Spawns = new List<RNRSpawnInfo>();

    private bool _isComplete = false;
    public bool IsComplete
    {
        get
        {
            return _isComplete;
        }
    }

    public void BeginWave()
    {
        _timer = 0f;
        _index = 0;
        _isComplete = false;

        Reset();
    }

    /// <summary>
    /// Needs at least one entry, since Spawns[_index] is read once StartDelay passes.
    /// </summary>
    public void Update(RNRWaveSpawner aSpawner)
    {
        if (_isComplete)
        {
            return;
        }

        if( _timer > StartDelay )
        {
            RNRSpawnInfo info = Spawns[_index];

            // With StartDelay 1 and Time 0.5, the entry fires when the timer exceeds 1.5.
            if( _timer > info.Time + StartDelay )
            {
                // Only hard-mode-only entries outside hard mode are skipped here. Normal-only
                // entries are rejected inside SpawnObject.
                if (!info.IsHardModeOnly || (GlobalData.IsHardMode && info.IsHardModeOnly))
                {
                    SpawnElement(info, aSpawner);
                }
                else
                {
                    IncrementIndex();
                }
            }
        }

        _timer += Time.deltaTime;
    }

    private void SpawnElement(RNRSpawnInfo aSpawnInfo, RNRWaveSpawner aSpawner)
    {
        GameObject spawnedObject = aSpawnInfo.SpawnObject(aSpawner.LevelData, aSpawner.SpawnParticle, aSpawner.SpawnSound, true, aSpawner.IsDestroySpawnedObjects);

        if (spawnedObject != null)
        {
            RNRSlimeSplitter splitter = spawnedObject.GetComponent<RNRSlimeSplitter>();
            if (splitter != null)
            {
                splitter.WaveSpawner = aSpawner;
            }

            aSpawner.SpawnedObjects.Add(spawnedObject);

        }

        // The sound plays even when SpawnObject returned null.
        aSpawner.PlaySpawnSound();

        IncrementIndex();
    }

    private void IncrementIndex()
    {
        _index++;
        if (_index >= Spawns.Count)
        {
            _isComplete = true;
        }
    }

    public void Reset()
    {
        _isComplete = false;
        _index = 0;
        _timer = 0f;

        // Passes false so objects spawned earlier survive and can be reused.
        for (int i = 0; i < Spawns.Count; i++)
        {
            Spawns[i].Reset(false);
        }
    }
}
