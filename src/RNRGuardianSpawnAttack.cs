/*
 * Runs the Guardian's summon attack. On start it picks, with even odds, the boss data's box or
 * enemy spawn list along with its particle and sound. Box entries get a random name from
 * BoxPrefabNames, and entries whose spawned object is gone are reset. It also refills the spin
 * behavior's totems. For BehaviorLength seconds, Perform spawns each entry whose Time has passed
 * and that has no live object, recording the health component of each spawned object. When the
 * Guardian is killed, every recorded spawn still present is killed too.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRGuardianSpawnAttack : RNRActivateBehavior
{
    #region Vars
    private float _interval;
    private int _totalSpawns;
    private int _currentSpawnCount;
    private int _spawnPointIndex;
    private float _attackTimer;

    private bool _isSpawnEnemies = true;

    private RNRGuardianAttackSelectBehavior _attackSelector;
    private RNRBossSpinBounceBehavior _spinBehavior;

    private RNRGuardianBossData _bossData;

    public Transform[] SpawnPoints = new Transform[] { };

    public float BehaviorLength = 3.0f;

    private GameObject   _spawnParticle;
    private AudioClip    _spawnSound;
    private List<RNRSpawnInfo> _spawnInfos;

    private List<RNRHealthComponent> _spawns = new List<RNRHealthComponent>();

    public string[] BoxPrefabNames = new string[] { };
    #endregion

    protected override void Start()
    {
        base.Start();

        _attackSelector = GetComponent<RNRGuardianAttackSelectBehavior>();
        _spinBehavior = GetComponent<RNRBossSpinBounceBehavior>();

        // The boss data is found by a scene-wide search, so one RNRGuardianBossData must exist in
        // the scene before this Start runs.
        _bossData = (RNRGuardianBossData)FindObjectOfType(typeof(RNRGuardianBossData));

        BehaviorStarted += BeginSpawnAttack;
        Handler.GetComponent<RNRHealthComponent>().Killed += KillSpawnedObjects;
    }

    private void KillSpawnedObjects()
    {
        for(int i = 0; i < _spawns.Count; i++)
        {
            RNRHealthComponent height = _spawns[i];
            // Destroyed spawns compare equal to null under Unity's object equality, and so do
            // objects without a health component, so both are skipped.
            if(height != null)
            {
                height.KillObject();
            }
        }
    }

    private void BeginSpawnAttack(RNRAIBehavior aBehavior)
    {
        // Select either the box or enemy spawn attack.
        bool isBox = false;

        if (Random.value > 0.5f)
        {
            _spawnInfos = _bossData.BoxSpawnInfos;
            _spawnParticle = _bossData.BoxSpawnParticle;
            _spawnSound = _bossData.BoxSpawnSFX;

            isBox = true;
        }
        else
        {
            _spawnInfos = _bossData.EnemySpawnInfos;
            _spawnParticle = _bossData.EnemySpawnParticle;
            _spawnSound = _bossData.EnemySpawnSFX;
        }

        // Clear the already spawned spawn infos.
        for (int i = 0; i < _spawnInfos.Count; i++)
        {
            RNRSpawnInfo spawnInfo = _spawnInfos[i];

            if(isBox)
            {
                // Random.Range with int arguments excludes the upper bound, so any index from 0 to
                // Length − 1 can be picked.
                spawnInfo.PrefabName = BoxPrefabNames[Random.Range(0, BoxPrefabNames.Length)];
            }

            // An entry that spawned earlier and whose object has since been destroyed is reset so
            // it can spawn again. Entries with a live object are left alone.
            if (spawnInfo.HasSpawned &&
                spawnInfo.SpawnedObject == null)
            {
                spawnInfo.Reset();
            }
        }

        _attackTimer = 0;
        _spawnPointIndex = Random.Range(0, SpawnPoints.Length);

        _spinBehavior.RefillTotems();
    }

    public override bool Perform()
    {
        // The attack completes after BehaviorLength seconds, whether or not every entry has
        // spawned.
        if(_attackTimer > BehaviorLength)
        {
            return true;
        }

        for (int i = 0; i < _spawnInfos.Count; i++)
        {
            RNRSpawnInfo spawnInfo = _spawnInfos[i];

            // An entry spawns on the first frame its Time offset is exceeded while it has no live
            // object. For example, Time 1.5 spawns on the first frame after 1.5 seconds.
            if (_attackTimer > spawnInfo.Time &&
                spawnInfo.SpawnedObject == null)
            {
                GameObject go = spawnInfo.SpawnObject(RNRLevelData.ActiveLevelData, _spawnParticle, _spawnSound, true, true);
                if(go != null)
                {
                    // The recorded component may be null for objects without health, and
                    // KillSpawnedObjects skips those entries.
                    _spawns.Add(go.GetComponent<RNRHealthComponent>());
                }
            }
        }

        _attackTimer += Time.deltaTime;

        return false;
    }
}
