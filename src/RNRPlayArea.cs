using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(RNRObjectTracker))]
public class RNRPlayArea : MonoBehaviour
{
    private const int MaxSpawnsPerFramePSP2 = 1;
    private const int MaxSpawnPerFramePC = 1;
    private const int MaxSpawnsPerFramePS4 = 1;

    public RNRLevelData LevelData;
    public GameObject SpawnParticle;
    public RNRMinimapSection MinimapSection;
    public Transform CurrentZoneSprite;

    public List<GameObject> SecondaryObjects = new List<GameObject>();

    public List<RNRSpawnInfo> SpawnInfos = new List<RNRSpawnInfo>();

    public bool IsSingleSpawn = false;
    public bool IsForceRespawn = false;

    public bool IsDestroyObjectsOnEnter = false;
    public bool IsDestroyObjectsOnExit = true;

    public bool IsDisableWaveSpawnersOnEnter = false;
    public bool IsDisableWaveSpawnersOnExit = false;

    public float RespawnTime = 300f;

    public float DestroyDelayEnter = 3f;
    public float DestroyDelayExit = 3f;

    public event EventsDelegatesAndEnums.NotifyHandler FirstTimeEntered;
    public event EventsDelegatesAndEnums.NotifyHandler AreaEntered;
    public event EventsDelegatesAndEnums.NotifyHandler AreaExited;

    public static RNRPlayArea ActivePlayArea = null;
    private static List<RNRPlayArea> _triggeredPlayAreas = new List<RNRPlayArea>();
    private static RNRPlayArea _mostRecentActivation = null;

    private bool _isPlayerInside = false;
    public bool IsPlayerInside
    {
        get { return _isPlayerInside; }
    }

    private float _respawnTimer = 0f;

    private RNRMessenger _messenger;

    private bool _isFirstEnter = true;

    private Transform _spawnParent;
    public Transform SpawnParent
    {
        get { return ActivePlayArea._spawnParent; }
    }

    public bool IsRespawnReady
    {
        get
        {
            if (IsForceRespawn)
            {
                return true;
            }

            return _respawnTimer > RespawnTime;
        }
    }

    void Awake()
    {
        _messenger = GetComponent<RNRMessenger>();
    }

    void Start()
    {
        RNRPlayerTrigger[] triggers = GetComponentsInChildren<RNRPlayerTrigger>();
        foreach (RNRPlayerTrigger trigger in triggers)
        {
            trigger.PlayerEnter += IncrementTriggerCount;
            trigger.PlayerExit += DecrementTriggerCount;
        }

        _respawnTimer = RespawnTime * 1.5f;

        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            RNRSpawnInfo info = SpawnInfos[i];
            GameObject obj = info.SpawnObject(RNRLevelData.ActiveLevelData, null, null, false, false);
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }

    private void IncrementTriggerCount()
    {
        _activeTriggers++;
        _mostRecentActivation = this;
        if (!_triggeredPlayAreas.Contains(this))
        {
            _triggeredPlayAreas.Add(this);
        }
        DetermineCurrentPlayArea();
    }

    private void DecrementTriggerCount()
    {
        _activeTriggers--;
        if (_activeTriggers <= 0)
        {
            _triggeredPlayAreas.Remove(this);
            if (_mostRecentActivation == this && _triggeredPlayAreas.Count > 0)
            {
                _mostRecentActivation = _triggeredPlayAreas[_triggeredPlayAreas.Count - 1];
            }
        }
        DetermineCurrentPlayArea();
    }

    private static void DetermineCurrentPlayArea()
    {
        if (_triggeredPlayAreas.Count > 1)
        {
            _mostRecentActivation.PlayerEnterArea();
        }
        else if (_triggeredPlayAreas.Count == 1)
        {
            _triggeredPlayAreas[0].PlayerEnterArea();
        }
    }

    void Update()
    {
        if (!_isPlayerInside)
        {
            if (_respawnTimer <= RespawnTime)
            {
                _respawnTimer += Time.deltaTime;
            }
        }
    }

    private void PlayerEnterArea()
    {
        if (ActivePlayArea == this)
        {
            return;
        }

        if (ActivePlayArea != null)
        {
            ActivePlayArea.PlayerExitArea();
        }

        ActivePlayArea = this;

        if (IsRespawnReady && !IsSingleSpawn)
        {
            ResetSpawns();
        }

        DestroyRemainingObjects(IsDestroyObjectsOnEnter, 0f);

        SpawnObjects();

        DisableActiveWaveSpawners(IsDisableWaveSpawnersOnEnter);

        OnAreaEntered();

        GlobalData.UIManager.Minimap.SetMapSection(MinimapSection, CurrentZoneSprite);

        _isPlayerInside = true;
    }

    private void ResetSpawns()
    {
        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            RNRSpawnInfo info = SpawnInfos[i];
            if (info != null)
            {
                info.Reset();
            }
        }

        _respawnTimer = 0f;
    }

    void SpawnObjects()
    {
        if (this == null)
        {
            return;
        }

        int maxSpawns = MaxSpawnPerFramePC;         // PC

#if UNITY_PSP2
        maxSpawns = MaxSpawnsPerFramePSP2;          // Vita
#endif

#if UNITY_PS4
        maxSpawns = MaxSpawnsPerFramePS4;           // PS4
#endif

        if (SpawnInfos.Count > maxSpawns)
        {
            StartCoroutine("SpawnObjectsStaggered", maxSpawns);
        }
        else
        {
            for (int index = 0; index < SpawnInfos.Count; index++)
            {
                SpawnInfos[index].SpawnObject(LevelData, SpawnParticle, null, false, false);
            }
        }
    }

    IEnumerator SpawnObjectsStaggered(int aMaxSpawns)
    {
        int counter = 0;
        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            SpawnInfos[i].SpawnObject(LevelData, null, null, false, false);
            counter++;

            if (counter > aMaxSpawns)
            {
                counter = 0;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    private void PlayerExitArea()
    {
        StopAllCoroutines();

        DestroyRemainingObjects(IsDestroyObjectsOnExit, DestroyDelayExit);
        DisableActiveWaveSpawners(IsDisableWaveSpawnersOnExit);

        OnAreaExited();

        _isPlayerInside = false;
        ActivePlayArea = null;
    }

    private int _activeTriggers = 0;

    [RNRMessengableAttribute]
    public void DestroyRemainingObjects()
    {
        DestroyRemainingObjects(true, 0f);
    }

    private void DestroyRemainingObjects(bool aIsDestroy, float aDestroyDelay)
    {
        if (!aIsDestroy)
        {
            return;
        }

        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            RNRSpawnInfo info = SpawnInfos[i];
            info.DestroySpawnedObject(aDestroyDelay, true);
        }

        for (int i = 0; i < SecondaryObjects.Count; i++)
        {
            GameObject obj = SecondaryObjects[i];
            if (obj != null)
            {
                RNRObjectCleaner cleaner = obj.GetComponent<RNRObjectCleaner>();
                if (cleaner != null)
                {
                    cleaner.BeginDestroy(aDestroyDelay);
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < SpawnInfos.Count; i++)
        {
            RNRSpawnInfo info = SpawnInfos[i];
            if (info.Transform != null)
            {
                Gizmos.DrawCube(info.Transform.position, new Vector3(.1f, .3f, .1f));
                Gizmos.DrawCube(info.Transform.position, new Vector3(.3f, .1f, .1f));

                if (info.IsSpawnAtRadius)
                {
                    Gizmos.DrawWireSphere(info.Transform.position, info.MaxSpawnRadius);
                }
            }
        }

        BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();

        Gizmos.color = Color.yellow;
        Bounds bounds = new Bounds(transform.position, Vector3.zero);

        for (int i = 0; i < colliders.Length; i++)
        {
            BoxCollider boxCollider = colliders[i];
            bounds.Encapsulate(boxCollider.bounds);
        }
    }

    public static void AddSecondaryObject(GameObject aObject)
    {
        if (ActivePlayArea != null && !ActivePlayArea.SecondaryObjects.Contains(aObject))
        {
            ActivePlayArea.SecondaryObjects.Add(aObject);
        }
    }

    public static void RemoveSecondaryObject(GameObject aObject)
    {
        if (ActivePlayArea != null)
        {
            ActivePlayArea.SecondaryObjects.Remove(aObject);
        }
    }

    public void OnFirstTimeEntered()
    {
        if (FirstTimeEntered != null)
        {
            FirstTimeEntered();
        }
    }

    public void OnAreaEntered()
    {
        if (_isFirstEnter && FirstTimeEntered != null)
        {
            FirstTimeEntered();

            _isFirstEnter = false;
        }

        if (AreaEntered != null)
        {
            AreaEntered();
        }
    }

    public void OnAreaExited()
    {
        if (AreaExited != null)
        {
            AreaExited();
        }
    }

	[RNRMessengable]
	public void DisableActiveWaveSpawners()
	{
		DisableActiveWaveSpawners(true);
	}

    private void DisableActiveWaveSpawners(bool aIsDisable)
    {
        if (!aIsDisable)
        {
            return;
        }

        RNRWaveSpawner[] spawners = GameObject.FindObjectsOfType<RNRWaveSpawner>();
        foreach (RNRWaveSpawner spawner in spawners)
        {
            if (spawner.IsSpawning)
            {
                spawner.ForceEndSpawn();
            }
        }
    }
}
