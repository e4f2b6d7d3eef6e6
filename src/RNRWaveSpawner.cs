using UnityEngine;
using System.Collections.Generic;

public class RNRWaveSpawner : MonoBehaviour 
{
    public GameObject SpawnParticle;

    public RNRLevelData LevelData;

    /// <summary>
    /// All of the waves in this spawner
    /// </summary>
    public List<RNRSpawnWave> Waves = new List<RNRSpawnWave>();

    /// <summary>
    /// All of the currently spawned objects that came from this spawner
    /// </summary>
    public List<GameObject> SpawnedObjects = new List<GameObject>();

    /// <summary>
    /// The minimum number of remaining objects that are needed before a new wave will be spawned.
    /// </summary>
    public int MinRemainingCount = 2;

    public AudioClip SpawnSound;

    public bool IsUniqueSpawner;
    public int UniqueSpawnerIndex;

    public bool IsDestroySpawnedObjects;

    public bool IsLooping;

    /// <summary>
    /// Event for when the spawn process begins
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler SpawnBegin;

    /// <summary>
    /// Event for when spawning is complete
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler SpawnEnd;

    /// <summary>
    /// Event for when a new wave is begun
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler NewWaveBegin;

    /// <summary>
    /// Event for when the current wave ends (objects are still present tho)
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler CurrentWaveEnd;

    /// <summary>
    /// Per-wave end events exist only for indices 0 to 9; waves beyond that raise only
    /// CurrentWaveEnd.
    /// </summary>
    public event EventsDelegatesAndEnums.NotifyHandler Wave0End;
    public event EventsDelegatesAndEnums.NotifyHandler Wave1End;
    public event EventsDelegatesAndEnums.NotifyHandler Wave2End;
    public event EventsDelegatesAndEnums.NotifyHandler Wave3End;
    public event EventsDelegatesAndEnums.NotifyHandler Wave4End;
    public event EventsDelegatesAndEnums.NotifyHandler Wave5End;
    public event EventsDelegatesAndEnums.NotifyHandler Wave6End;
    public event EventsDelegatesAndEnums.NotifyHandler Wave7End;
    public event EventsDelegatesAndEnums.NotifyHandler Wave8End;
    public event EventsDelegatesAndEnums.NotifyHandler Wave9End;

    /// <summary>
    /// The current wave being spawned
    /// </summary>
    public RNRSpawnWave CurrentWave
    {
        // Throws when _index is past the last wave, so callers check _index against Waves.Count
        // first.
        get { return Waves[_index]; }
    }

    public int CurrentWaveIndex
    {
        get { return _index; }
    }

    /// <summary>
    /// Is the spawner complete with spawning?
    /// </summary>
    public bool IsComplete
    {
        // True only once every wave has been passed and every spawned object is gone.
        get { return SpawnedObjects.Count == 0 && _index >= Waves.Count; }
    }

    /// <summary>
    /// Is the spawner currently spawning any waves?
    /// </summary>
    public bool IsSpawning
    {
        get { return _isSpawning; }
    }

    /// <summary>
    /// The current wave index
    /// </summary>
    int _index;

    bool _isSpawning;

    RNRSoundFX _soundFX;
    RNRMessenger _messenger;

	// Use this for initialization
	void Start ()
    {
        _isSpawning = false;
        _soundFX = GetComponent<RNRSoundFX>();
        _messenger = GetComponent<RNRMessenger>();

        if (_soundFX == null)
        {
            _soundFX = gameObject.AddComponent<RNRSoundFX>();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!_isSpawning)
        {
            return;
        }

        UpdateRemainingObjects();

        // Once every wave is done and looping is off, _index stays at Waves.Count and this branch
        // does nothing.
        if (_index < Waves.Count)
        {
            // If the current wave is complete and the amount of remaining objects is less than minimal remaining count
            if (CurrentWave.IsComplete && SpawnedObjects.Count < MinRemainingCount)
            {
                // The end event fires before _index moves, so CurrentWaveIndex still names the
                // wave that just ended.
                OnCurrentWaveEnd();
                _index++;
                if (_index < Waves.Count)
                {
                    BeginNextWave();
                }
                // If We're looping start over
                else if (IsLooping)
                {
                    _index = 0;
                    // Looping restarts from wave 0 with BeginWave only; waves are not Reset here
                    // as they are in BeginSpawn.
                    BeginNextWave();
                }
                // Otherwise, we're done with this spawner
                else
                {
                    CompleteSpawn();

                    if (IsUniqueSpawner)
                    {
                        RNRAchievementHandler.SetUniqueWaveSpawnerComplete(UniqueSpawnerIndex);
                    }
                }
            }
            else
            {
                // The wave advances only on frames when it is not being ended, so ending and
                // stepping never happen in the same frame.
                CurrentWave.Update(this);
            }
        }
    }

    /// <summary>
    /// Update the number of remaining objects by checking how many are null/
    /// </summary>
    void UpdateRemainingObjects()
    {
        for (int i = SpawnedObjects.Count - 1; i >= 0; i--)
        {
            GameObject go = SpawnedObjects[i];
            if (go == null)
            {
                SpawnedObjects.Remove(go);
            }
        }
    }

    /// <summary>
    /// Begin the spawning process
    /// </summary>
    [RNRMessengable]
    public void BeginSpawn()
    {
        // A repeat call while running is ignored instead of restarting the waves.
        if (_isSpawning)
        {
            return;
        }

        _index = 0;
        _isSpawning = true;

        for (int i = 0; i < Waves.Count; i++)
        {
            Waves[i].Reset();
        }

        // The first wave is not begun here; Update steps it with CurrentWave.Update until it
        // reports complete.
        OnSpawnBegin();
    }

    void BeginNextWave()
    {
        CurrentWave.BeginWave();

        OnNewWaveBegin();
    }

    /// <summary>
    /// Complete the spawn process
    /// </summary>
    [RNRMessengable]
    public void ForceEndSpawn()
    {
        // Stops Update from doing anything further; objects already spawned are left in place.
        CompleteSpawn();
    }

    void CompleteSpawn()
    {
        _isSpawning = false;

        OnSpawnEnd();
    }

    public void OnSpawnBegin()
    {
        if (SpawnBegin != null)
        {
            SpawnBegin();
        }
    }

    public void OnSpawnEnd()
    {
        if (SpawnEnd != null)
        {
            SpawnEnd();
        }
    }

    public void OnNewWaveBegin()
    {
        if (NewWaveBegin != null)
        {
            NewWaveBegin();
        }
    }

    public void OnCurrentWaveEnd()
    {
        if (CurrentWaveEnd != null)
        {
            CurrentWaveEnd();
        }

        if (CurrentWaveIndex == 0)
        {
            if (Wave0End != null)
            {
                Wave0End();
            }
        }
        else if (CurrentWaveIndex == 1)
        {
            if (Wave1End != null)
            {
                Wave1End();
            }
        }
        else if (CurrentWaveIndex == 2)
        {
            if (Wave2End != null)
            {
                Wave2End();
            }
        }
        else if (CurrentWaveIndex == 3)
        {
            if (Wave3End != null)
            {
                Wave3End();
            }
        }
        else if (CurrentWaveIndex == 4)
        {
            if (Wave4End != null)
            {
                Wave4End();
            }
        }
        else if (CurrentWaveIndex == 5)
        {
            if (Wave5End != null)
            {
                Wave5End();
            }
        }
        else if (CurrentWaveIndex == 6)
        {
            if (Wave6End != null)
            {
                Wave6End();
            }
        }
        else if (CurrentWaveIndex == 7)
        {
            if (Wave7End != null)
            {
                Wave7End();
            }
        }
        else if (CurrentWaveIndex == 8)
        {
            if (Wave8End != null)
            {
                Wave8End();
            }
        }
        else if (CurrentWaveIndex == 9)
        {
            if (Wave9End != null)
            {
                Wave9End();
            }
        }
    }

    public void PlaySpawnSound()
    {
        if (SpawnSound != null)
        {
            // _soundFX is set in Start, so this must not be called before Start has run.
            _soundFX.PlaySFX(SpawnSound);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Wave Spawn", false);
        for (int i = 0; i < Waves.Count; i++)
        {
            RNRSpawnWave wave = Waves[i];

            if (wave.IsShowWave == false)
            {
                continue;
            }

            for (int j = 0; j < wave.Spawns.Count; j++)
            {
                RNRSpawnInfo info = wave.Spawns[j];
                if (info.Transform != null)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawCube(info.Transform.position, new Vector3(0.1f, 0.3f, 0.1f));
                    Gizmos.DrawCube(info.Transform.position, new Vector3(0.3f, 0.1f, 0.1f));
                }
            }
        }
    }
}
