using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles the spawning of any number of objects defined dynamically.
/// </summary>
[RequireComponent(typeof(RNRObjectTracker))]
public class RNRSpawner : MonoBehaviour
{
    public RNRLevelData LevelData;

    /// <summary>
    /// The cap amount for each type
    /// </summary>
    public int[] MaxAmounts = new int[0];

    /// <summary>
    /// The current amounts for each type
    /// </summary>
    Dictionary<string, int> _totals = new Dictionary<string, int>();

    /// <summary>
    /// Is the spawner ready to spawn again yet?
    /// </summary>
    public bool IsReady
    {
        get
        {
            if (HasCooldown)
            {
                return _cooldownTimer > Cooldown;
            }
            return true;
        }
    }

    /// <summary>
    /// Does this spawner limit the number of objects that can exist at once
    /// </summary>
    public bool IsLimitAmounts;

    /// <summary>
    /// The spawn info of the things to spawn
    /// </summary>
    public List<RNRSpawnInfo> SpawnInfos = new List<RNRSpawnInfo>();

    /// <summary>
    /// Does this spawner loop?
    /// </summary>
    public bool IsLooping;

    /// <summary>
    /// The tracker to use when determining if object counts have been exceeded
    /// </summary>
    RNRObjectTracker _tracker;

    /// <summary>
    /// Is there a time between spawns?
    /// </summary>
    public bool HasCooldown = true;

    /// <summary>
    /// The time between spawns when looping
    /// </summary>
    public float Cooldown = 300;

    /// <summary>
    /// The timer to use when determing if a spawn is to occur
    /// </summary>
    float _spawnTimer;

    /// <summary>
    /// The timer to use when determining if the cooldown is finished
    /// </summary>
    float _cooldownTimer;

    /// <summary>
    /// Does this spawner spawn at the beginning of the level?
    /// </summary>
    public bool IsSpawnAtStart;

    /// <summary>
    /// Is this spawner currently spawning?
    /// </summary>
    bool _isSpawning;

    /// <summary>
    /// Is a looped run waiting for the cooldown to finish?
    /// </summary>
    bool _isLoopPending;

    /// <summary>
    /// Does this spawner destroy the spawned objects after a specified time?
    /// </summary>
    public bool IsDestroySpawnedObjects;

    /// <summary>
    /// The stop watch by the spawner
    /// </summary>
    public RNRStopWatch StopWatch;

	// Use this for initialization
	void Start ()
    {
        LevelData.Initialize();
        // Both timers start at zero, so with HasCooldown set the spawner is not ready until
        // Cooldown seconds of idle Update have passed.
        _spawnTimer = 0;
        _cooldownTimer = 0;

        // Initialize Total Amounts
        for (int i = 0; i < LevelData.SpawnableNames.Count; i++)
        {
            // MaxAmounts is read by index parallel to SpawnableNames, so it must be at least as
            // long as that list or this throws; a duplicate name throws on Add.
            _totals.Add(LevelData.SpawnableNames[i], MaxAmounts[i]);
        }
        _tracker = GetComponent<RNRObjectTracker>();
        if (IsSpawnAtStart)
        {
            // The forced start bypasses IsReady, which would otherwise be false here because the
            // cooldown timer was just zeroed.
            ForceBeginSpawn();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // When spawning
        if (_isSpawning)
        {
            UpdateSpawn();
        }
        // When cooling down
        else
        {
            UpdateCooldown();
        }
	}

    /// <summary>
    /// Infos are expected in time order: the run ends only when the last info in the list has
    /// spawned, even if earlier ones have not.
    /// </summary>
    private void UpdateSpawn()
    {
        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            RNRSpawnInfo info = SpawnInfos[i];

            // An info marked as spawned is skipped, so each info spawns at most once per run.
            if (info.HasSpawned == true)
            {
                // If it is the last spawn, complete
                if (i == (SpawnInfos.Count - 1))
                {
                    EndSpawn();
                    return;
                }
            }
            // if the timer is greater than the objects time
            else if (_spawnTimer > info.Time)
            {
                // The comparison is strict, so an info with Time 0 spawns on the second frame,
                // after the timer has first advanced.
                SpawnObject(info);
            }
        }
        // The timer advances after the checks, so spawns use the previous frame's elapsed time.
        _spawnTimer += Time.deltaTime;
    }

    /// <summary>
    /// Update the cooldown timer until the cooldown is over
    /// </summary>
    void UpdateCooldown()
    {
        // The timer stops growing just past Cooldown, which is enough for IsReady's strict
        // comparison to turn true.
        if (_cooldownTimer <= Cooldown)
        {
            _cooldownTimer += Time.deltaTime;
        }
        if (_isLoopPending && IsReady)
        {
            BeginSpawn();
        }
    }

    /// <summary>
    /// Begin the spawning process
    /// </summary>
    [RNRMessengable]
    public void BeginSpawn()
    {
        BeginSpawn(false);
    }

    /// <summary>
    /// Force Begin Spawning
    /// </summary>
    [RNRMessengable]
    public void ForceBeginSpawn()
    {
        BeginSpawn(true);
    }

    void BeginSpawn(bool aIsForceSpawn)
    {
        // If the spawner's cooldown isnt over yet and aIsForceSpawn is false, return
        if (!IsReady && !aIsForceSpawn)
        {
            // Calls during the cooldown are dropped and not queued.
            return;
        }

        // Reset the spawn infos
        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            SpawnInfos[i].Reset();
        }
        _spawnTimer = 0;
        _cooldownTimer = 0;
        _isSpawning = true;
        _isLoopPending = false;
    }

    /// <summary>
    /// End the spawning process and possibly loop the spawns
    /// </summary>
    [RNRMessengable]
    public void EndSpawn()
    {
        EndSpawn(true);
    }

    /// <summary>
    /// End the spawning process and NEVER loop
    /// </summary>
    [RNRMessengable]
    public void ForceEndSpawn()
    {
        EndSpawn(false);
    }

    /// <summary>
    /// End the spawning process
    /// </summary>
    private void EndSpawn(bool aIsAllowLoop)
    {
        // Reset the spawn infos
        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            SpawnInfos[i].Reset();
        }

        // If is loop, spawn again
        if (aIsAllowLoop && IsLooping)
        {
            // Looping goes through the non-forced BeginSpawn; if the cooldown is not over, the
            // spawner waits in cooldown and the next run begins once it is ready.
            _isSpawning = false;
            _isLoopPending = true;
            BeginSpawn();
        }
        // Otherwise reset all the stats
        else
        {
            _isSpawning = false;
            _isLoopPending = false;
            _cooldownTimer = 0;
            _spawnTimer = 0;
        }
    }

    /// <summary>
    /// Spawn an object using the RNRSpawnInfo object
    /// </summary>
    /// <param name="aSpawnInfo"></param>
    void SpawnObject(RNRSpawnInfo aSpawnInfo)
    {
        if (IsLimitAmounts)
        {
            // Make sure the total amount of the object does not current exceed the max for the object
            int max = _totals[aSpawnInfo.PrefabName];
            // The cap counts live objects reported by the tracker, not spawns made by this
            // spawner; a name missing from _totals throws here.
            if (_tracker.GetObjectCount(aSpawnInfo.PrefabName) >= max)
            {
                // If it does, do not spawn the object and return
                return;
            }
        }
        aSpawnInfo.SpawnObject(LevelData, null, null, true, IsDestroySpawnedObjects);
    }

    /// <summary>
    /// Update the totals for the max amounts of a prefab allowed to exist at once
    /// </summary>
    public void UpdateTotals()
    {
        // Resizes MaxAmounts to match SpawnableNames, keeping existing caps by index; new entries
        // start at 0.
        if (MaxAmounts.Length != LevelData.SpawnableNames.Count)
        {
            int[] oldTotals = MaxAmounts;
            MaxAmounts = new int[LevelData.SpawnableNames.Count];

            for (int i = 0; i < MaxAmounts.Length; i++)
            {
                if (i < oldTotals.Length)
                {
                    MaxAmounts[i] = oldTotals[i];
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Spawner", false);

        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            RNRSpawnInfo info = SpawnInfos[i];
            if (info.Transform != null)
            {
                // Two crossed boxes mark each spawn point in the editor.
                Gizmos.DrawCube(info.Transform.position, new Vector3(3, 15, 5));
                Gizmos.DrawCube(info.Transform.position, new Vector3(15, 3, 5));
            }
        }
    }
}
