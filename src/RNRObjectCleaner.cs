/*
 * Removes an object once cleanup has been requested and it has stayed outside the camera frustum
 * and away from the player for longer than MinOffscreenTime. BeginDestroy arms the timer and
 * CancelDestroy disarms it. LateUpdate then accumulates out-of-sight time and calls
 * ProcessDestroy, which either destroys the object or deactivates it after unfreezing it and
 * removing it from its layer. A static counter, zeroed in Update, lets only the first removal in a
 * frame run at once; later removals wait in a coroutine. SetSpawnInfo links the object's death
 * back to its RNRSpawnInfo.
 */
using UnityEngine;
using System.Collections;

public class RNRObjectCleaner : MonoBehaviour
{
    private const float MinDestroyDistance = 10f;

    /// <summary>
    /// Shared by every cleaner, so any cleaner that has already removed something makes the others
    /// defer to a later frame.
    /// </summary>
    private static int _objectsCleanedThisFrame = 0;

    public float MinOffscreenTime = 1.5f;

    private bool _isCleanObject = false;
    private float _timer = 0f;
    private float _notVisibleTime = 0f;

    public bool IsDestroyOnClean = false;

    public bool IsStaggeredDestroy = false;
    /// <summary>
    /// True while the staggered coroutine waits, so LateUpdate stops re-entering AttemptDisable
    /// during that time.
    /// </summary>
    private bool _isStaggeredDestroy = false;

    private bool _isAutoDestroy = false;

    private Renderer[] _renderers = new Renderer[0];

    private bool _isUseRealTime = true;
    public bool IsUseRealTime
    {
        get { return _isUseRealTime; }
        set{ _isUseRealTime = value; }
    }

    private RNRHealthComponent _health;

    private RNRSpawnInfo _spawnInfo;

    private RNRLayerElement _layerElement;

    public bool IsAutoDestroy
    {
        get { return _isAutoDestroy; }
        set { _isAutoDestroy = value; }
    }

    // Use this for initialization
    void Start ()
    {
        _health = GetComponent<RNRHealthComponent>();

        _renderers = GetComponentsInChildren<Renderer>();

        _layerElement = GetComponent<RNRLayerElement>();
    }

    /// <summary>
    /// Only subscribes to Killed if Start has already cached the health component.
    /// </summary>
    public void SetSpawnInfo(RNRSpawnInfo aSpawnInfo)
    {
        _spawnInfo = aSpawnInfo;

        if (_health != null)
        {
            _health.Killed += NotifySpawnInfo;
        }
    }

    void OnEnable()
    {
        if (_layerElement != null)
        {
            _layerElement.Reset();
        }
    }

    /// <summary>
    /// Unsubscribes before marking the spawn info as spawned. A killed object therefore stays
    /// counted as spawned and is not respawned until the info is reset.
    /// </summary>
    void NotifySpawnInfo()
    {
        _health.Killed -= NotifySpawnInfo;

        _spawnInfo.SetHasSpawned(true);
    }

    /// <summary>
    /// Dead objects are ignored. The delay overwrites MinOffscreenTime, so it persists for later
    /// checks.
    /// </summary>
    public void BeginDestroy(float aDelay)
    {
        if (_health != null && _health.HitPoints <= 0)
        {
            return;
        }

        _isCleanObject = true;
        MinOffscreenTime = aDelay;

        _timer = 0f;
    }

    /// <summary>
    /// Also stops a pending staggered removal, so a reused object is not removed after being
    /// reactivated.
    /// </summary>
    public void CancelDestroy()
    {
        _isCleanObject = false;
        _timer = 0f;
        StopAllCoroutines();
        _isStaggeredDestroy = false;
    }

    void Update()
    {
        _objectsCleanedThisFrame = 0;
    }

	// Update is called once per frame
    void LateUpdate()
    {
        if( !_isCleanObject || _isStaggeredDestroy )
        {
            return;
        }

        AttemptDisable();
	}

    private void AttemptDisable()
    {
        if( IsAutoDestroy || (!IsObjectVisible() && !IsObjectNearPlayer()) )
        {
            // With IsUseRealTime true the scaled Time.deltaTime is added; otherwise
            // GameTimer.DeltaTimeUnscaled is used. For example, with 1.5 and 0.02 s frames, the
            // 76th frame reaches 1.52 and triggers removal.
            _notVisibleTime += IsUseRealTime ? Time.deltaTime : GameTimer.DeltaTimeUnscaled;
            if( _notVisibleTime > MinOffscreenTime )
            {
                ProcessDestroy();
            }
        }
        else
        {
            // Any frame in view or near the player restarts the count from zero.
            _notVisibleTime = 0f;
        }
    }

    void ProcessDestroy()
    {
        // If another cleaner already removed something this frame, this removal is deferred.
        if (_objectsCleanedThisFrame > 0)
        {
            StartCoroutine("DisableObjectStaggered");
        }
        else
        {
            if (IsDestroyOnClean)
            {
                Destroy(gameObject);
            }
            else
            {
                if (_health != null && _health.IsFrozen)
                {
                    _health.OnFreezeRemoved();
                }

                if (_layerElement != null)
                {
                    RNRLayerManager.RemoveElementFromLayer(_layerElement);
                }

                gameObject.SetActive(false);
            }

            _objectsCleanedThisFrame++;

            _isStaggeredDestroy = false;
        }
    }

    private IEnumerator DisableObjectStaggered()
    {
        _isStaggeredDestroy = true;
        // Resumes after each frame end until the shared counter reads zero, which requires an
        // Update to run before the next check.
        while (_objectsCleanedThisFrame > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        ProcessDestroy();
    }

    public bool IsObjectVisible()
    {
        // Without a game camera the object counts as not visible, so only player distance matters.
        if (GlobalData.GameCamera == null)
        {
            return false;
        }

        for (int i = 0; i < _renderers.Length; i++)
        {
            Renderer r = _renderers[i];
            if (r == null)
            {
                continue;
            }

            // Renderers on the ForceSpawn layer never count as visible.
            if (r.gameObject.layer == (int)RNRPhysicsLayer.ForceSpawn)
            {
                continue;
            }

            if (GeometryUtility.TestPlanesAABB(GlobalData.GameCamera.FrustrumPlanes, r.bounds))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsObjectNearPlayer()
    {
        if (GlobalData.Player != null)
        {
            Vector3 position = _health != null && _health.Center != null ? _health.Center.position : transform.position;
            // Compares in 2D, dropping z. For example, (3,4,9) against the origin gives a distance
            // of 5, which is near.
            return Vector2.Distance(position, GlobalData.Player.VisualCenter.position) < MinDestroyDistance;
        }

        return false;
    }
}
