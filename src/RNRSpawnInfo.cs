/*
 * Serializable description of one spawn point, shared by chance spawners, play areas and waves.
 * SpawnObject decides whether to spawn at all, reuses or instantiates the object, configures it by
 * its tag and records it in SpawnedObject. _hasSpawned gates repeat spawning; Reset, SetHasSpawned
 * and DestroySpawnedObject clear or set it, the last by handing the object to its
 * RNRObjectCleaner.
 */
using UnityEngine;

[System.Serializable]
public class RNRSpawnInfo
{
    public bool HasSpawned
    {
        get { return _hasSpawned; }
    }
    private bool _hasSpawned = false;

    public string PrefabName = string.Empty;

    /// <summary>
    /// Only used by RNRSpawnWave, as seconds after the wave's StartDelay.
    /// </summary>
    public float Time = 0f;

    public Transform Transform;

    public bool IsSpawnAtRadius = false;

    public float MinSpawnRadius = .1f;
    public float MaxSpawnRadius = 1f;

    /// <summary>
    /// When set, DestroySpawnedObject always clears _hasSpawned, even with no object to clean.
    /// </summary>
    public bool IsForceSpawn = false;
    public bool IsSpawnSouls = false;

    public bool IsSpawnKey = false;
    public string KeyName = string.Empty;

    public bool IsSpawnItem = false;
    public string ItemName = string.Empty;

    public int SoulCount = 10;

    public bool IsSpawnMonster = false;
    public bool IsHardModeOnly = false;
    public bool IsNormalModeOnly = false;

    public bool IsForceDestroy = false;

    public string StartLayer = string.Empty;

    /// <summary>
    /// When false, a spawn position on screen makes SpawnObject return the current object without
    /// spawning or marking as spawned.
    /// </summary>
    public bool IsSpawnWhenOnScreen = false;

	public bool IsShowSpawnInfo = false;
	public bool IsShowOptions = false;

    public string MonsterName;
    public GameObject MonsterPrefab;

    public RNRPatrolRoute PatrolRoute;
    public RNRWanderZone WanderZone;
    public RNRPlayArea RestrictPlayArea;

    public float ParticleSpawnOffset = 1f;

    public bool IsRequireLOS = false;

    /// <summary>
    /// Viewport margin. With 0.15, x from -0.15 to 1.15 counts as on screen.
    /// </summary>
    private float _visibleTolerance = 0.15f;

    /// <summary>
    /// Kept between calls so SpawnObject can reactivate the same object instead of instantiating
    /// again.
    /// </summary>
    public GameObject SpawnedObject = null;

    public bool IsUniqueBox = false;

    public string BoxName = string.Empty;

    public void Reset()
    {
        Reset(true);
    }

    public void SetHasSpawned(bool aState)
    {
        _hasSpawned = aState;
    }

    /// <summary>
    /// With destruction requested, a visible exSprite aborts the whole reset, leaving both the
    /// object and _hasSpawned unchanged. Without destruction, the object stays for reuse.
    /// </summary>
    public void Reset(bool aIsDestroySpawnedObject)
    {
        if (SpawnedObject != null && aIsDestroySpawnedObject)
        {
            exSprite renderer = SpawnedObject.GetComponentInChildren<exSprite>();
            if (renderer != null)
            {
                if (renderer.renderer.isVisible)
                {
                    return;
                }
            }

            Object.Destroy(SpawnedObject);
            SpawnedObject = null;
        }

        _hasSpawned = false;
    }

    public GameObject SpawnObject(RNRLevelData aLevelData, GameObject aSpawnParticle, AudioClip aClip, bool aIsSecondaryObject, bool aIsForceDestroy)
    {
        // Already spawned, or wrong difficulty for the mode flags, yields null.
        if (_hasSpawned || (IsHardModeOnly && !GlobalData.IsHardMode) ||
            (IsNormalModeOnly && GlobalData.IsHardMode))
        {
            return null;
        }

        if (Transform == null)
        {
            Debug.LogError("Transform is null!");
            return null;
        }

        Vector3 position = Transform.position;

        if (IsSpawnAtRadius)
        {
            // The offset's length is a unit-circle point scaled by a value in [Min, Max]. For
            // example, Range gives 0.6 and the circle gives (0.5,0), producing an offset of
            // (0.3,0).
            Vector3 randomOffset = Random.insideUnitCircle * Random.Range(this.MinSpawnRadius, MaxSpawnRadius);
            position += randomOffset;
        }

        // An active existing object is tested at its current position, not the new spawn point.
        Vector3 spawnPosition = (SpawnedObject != null && SpawnedObject.activeSelf) ? SpawnedObject.transform.position : position;
  
        Vector3 viewportPt = GlobalData.GameCamera.Camera.WorldToViewportPoint(spawnPosition);
        // Viewport (1.1, 0.5) counts as on screen; (1.2, 0.5) does not.
        bool isOnScreen = (viewportPt.x >= -_visibleTolerance) && (viewportPt.x <= 1 + _visibleTolerance) &&
                          (viewportPt.y >= -_visibleTolerance) && (viewportPt.y <= 1 + _visibleTolerance);

        if (!IsSpawnWhenOnScreen)
        {
            if (isOnScreen)
            {
                return SpawnedObject;
            }
        }

        // A unique box already recorded in the save is skipped. The exception is when it carries a
        // key that has not yet been found.
        if (IsUniqueBox && GlobalData.Instance.ActiveSaveData.UniqueBoxes.Contains(BoxName))
        {
            if (IsSpawnKey && GlobalData.Instance.ActiveSaveData.FoundKeys.Contains(KeyName))
            {
                return null;
            }

            if (!IsSpawnKey)
            {
                return null;
            }
        }

        // Secondary spawns skip reuse and always instantiate, replacing the reference. Otherwise
        // an inactive or off-screen object is moved back, or re-perched if a phoenix, then
        // activated and its pending cleanup cancelled.
        if (SpawnedObject != null && !aIsSecondaryObject)
        {
            if ((!SpawnedObject.activeSelf) || (SpawnedObject.activeSelf && !isOnScreen))
            {
                // Phoenix detection is by case-insensitive name and requires an RNRPhoenix
                // component.
                if (SpawnedObject.name.ToLower().Contains("phoenix"))
                {
                    RNRPhoenix phoenix = SpawnedObject.GetComponent<RNRPhoenix>();

                    if (phoenix.Perch != null)
                    {
                        phoenix.Perch.SetToPerch(phoenix);
                        phoenix.transform.position = phoenix.Perch.PerchPoint.position;
                    }

                    phoenix.SwoopBehavior.FireParticles.Stop();
                }
                else
                {
                    SpawnedObject.transform.position = position;
                }
            }
            
            SpawnedObject.SetActive(true);
            SpawnedObject.GetComponent<RNRObjectCleaner>().CancelDestroy();
        }
        else
        {
            // The prefab is looked up by PrefabName in the given level data.
            SpawnedObject = (GameObject)Object.Instantiate(aLevelData.GetSpawnable(PrefabName), position, Quaternion.identity);
        }

        if (StartLayer != string.Empty)
        {
            RNRLayerElement element = SpawnedObject.GetComponent<RNRLayerElement>();
            if (element != null)
            {
                element.StartLayerName = StartLayer;
            }
        }

        // An exact "Enemy" tag gets AI setup. Any tag containing "Crate" instead requires an
        // RNRDropInventory.
        if (SpawnedObject.tag == "Enemy")
        {
            if (PatrolRoute != null)
            {
                RNRPatrolBehavior behavior = SpawnedObject.GetComponentInChildren<RNRPatrolBehavior>();
                if (behavior != null)
                {
                    behavior.PatrolRoute = PatrolRoute;
                }
            }

            if (WanderZone != null)
            {
                RNRWanderBehavior behavior = SpawnedObject.GetComponentInChildren<RNRWanderBehavior>();
                if (behavior != null)
                {
                    behavior.SetDesiredZone(WanderZone);
                }
            }

            if (RestrictPlayArea != null)
            {
                RNRTeleportBehavior behavior = SpawnedObject.GetComponentInChildren<RNRTeleportBehavior>();
                if (behavior != null)
                {
                    behavior.RestrictArea = RestrictPlayArea;
                }
            }

            RNRDistanceActivateBehavior[] behaviors = SpawnedObject.GetComponentsInChildren<RNRDistanceActivateBehavior>();
            for (int i = 0; i < behaviors.Length; i++)
            {
                behaviors[i].IsRequireLOS = IsRequireLOS;
            }
        }
        else if (SpawnedObject.tag.Contains("Crate"))
        {
            RNRDropInventory dropInventory = SpawnedObject.GetComponent<RNRDropInventory>();
            if (IsUniqueBox)
            {
                dropInventory.UniqueBoxName = BoxName;
            }

            // Key fields are always written, so a crate without a key has HasKey cleared.
            dropInventory.HasKey = IsSpawnKey;
            dropInventory.KeyName = KeyName;
            if (IsSpawnSouls)
            {
                dropInventory.IsDropSouls = true;
                dropInventory.SoulDropCount = SoulCount;
            }

            if (IsSpawnItem)
            {
                dropInventory.UniqueItemDrop = ItemName;
            }

            if (IsSpawnMonster)
            {
                dropInventory.MonsterSpawn = MonsterPrefab;
                dropInventory.MonsterParticle = aSpawnParticle;
            }
        }

        // Further calls return null until the flag is cleared.
        _hasSpawned = true;

        if (aIsSecondaryObject)
        {
            // Registers with the active play area only while one exists.
            RNRPlayArea.AddSecondaryObject(SpawnedObject);
        }

        if (aSpawnParticle != null)
        {
            // Placed at the unrandomised spawn point, shifted along negative z. With offset 1,
            // (2,3,0) becomes (2,3,-1).
            Object.Instantiate(aSpawnParticle, Transform.position - Vector3.forward * ParticleSpawnOffset, Quaternion.identity);
        }

        if (aClip != null)
        {
            AudioSource.PlayClipAtPoint(aClip, Transform.position);
        }

        if (aIsForceDestroy)
        {
            RNRObjectCleaner cleaner = SpawnedObject.GetComponent<RNRObjectCleaner>();
            if (cleaner != null)
            {
                // Makes cleanup destroy the object instead of deactivating it.
                cleaner.IsDestroyOnClean = true;
            }
        }

        if (SpawnedObject == null)
        {
            Debug.Log("Spawned Object null");
        }

        return SpawnedObject;
    }

    public void DestroySpawnedObject(float aDestroyDelay)
    {
        DestroySpawnedObject(aDestroyDelay, false);
    }

    public void DestroySpawnedObject(float aDestroyDelay, bool aIsWatchPlayAreaTransition)
    {
        if (SpawnedObject != null)
        {
            RNRObjectCleaner cleaner = SpawnedObject.GetComponent<RNRObjectCleaner>();
            if (cleaner != null)
            {
                RNRHealthComponent health = SpawnedObject.GetComponent<RNRHealthComponent>();
                // An already dead object is dropped without cleanup.
                if (health != null && health.HitPoints <= 0)
                {
                    SpawnedObject = null;
                }
                else
                {
                    cleaner.BeginDestroy(aDestroyDelay);
                    
                    if (aIsWatchPlayAreaTransition)
                    {
                        // If the object is killed before cleanup, its death sets _hasSpawned back
                        // to true.
                        cleaner.SetSpawnInfo(this);
                    }
                }

                // Cleared whenever a cleaner exists, so the next SpawnObject call may spawn again.
                _hasSpawned = false;
            }
            else
            {
                Debug.LogError(SpawnedObject.name + " Does not have an RNRObjectCleaner Component, please add one");
            }
        }

        if (IsForceSpawn)
        {
            _hasSpawned = false;
        }
    }
}
