using System;
using UnityEngine;

/// <summary>
/// Pseudo AI handler for slimes, includes behavior for slime splits
/// </summary>
public class RNRSlimeSplitter : MonoBehaviour
{
    /// <summary>
    /// Each slime starts invulnerable and not lightning-attachable for a random delay between
    /// MinLightningDelay and MaxLightningDelay, then becomes damageable. When killed it is replaced
    /// by two slimes with one fewer split.
    /// </summary>
    public GameObject SplitManager;
    public string SpawnAnimation = string.Empty;
    public int Splits = 3;//total size + splits
    public RNRWaveSpawner WaveSpawner;
    public RNRHealthComponent Health;
    public RNRActor Actor;
    public float MaxLightningDelay = 1.25f;
    public float MinLightningDelay = 1f;
    private float _lightningDelay;
    private float _delayTimer;
    private RNRLayerElement _layerElement;

    private void Start()
    {
        _layerElement = GetComponent<RNRLayerElement>();
        _lightningDelay = UnityEngine.Random.Range(MinLightningDelay, MaxLightningDelay);
        _delayTimer = 0;
        //set up the death event handler
        if (Health == null)
            Health = GetComponent<RNRHealthComponent>();

        Health.Killed += SplitSlime;
        Health.CanBeDamaged = false;
    }

    /// <summary>
    /// The delay only counts while the collider is enabled; once it elapses this component disables
    /// itself, so Update stops running.
    /// </summary>
    private void Update()
    {
        if (collider.enabled)
        {
            if (_delayTimer > _lightningDelay)
            {
                GetComponent<RNRLightningInteractable>().IsAttachable = true;
                Health.CanBeDamaged = true;
                enabled = false;
            }

            _delayTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// A frozen slime does not split when killed.
    /// </summary>
    public void SplitSlime()
    {
        if (Health.IsFrozen)
            return;

        // Children get Splits - 1, so with Splits = 3 one kill yields 2 slimes with 2, then 4 with
        // 1, then 8 with 0, and those die without splitting.
        if (Splits > 0)
        {
            GameObject aSplitManager = (GameObject)Instantiate(SplitManager, transform.position, Quaternion.identity);
            string aLayerName = _layerElement.Layer == null ? _layerElement.StartLayerName : _layerElement.Layer.Name;
            aSplitManager.GetComponent<SlimeSplitManager>().SplitSlime(Splits - 1, aLayerName, WaveSpawner);
            // The manager is destroyed right after SplitSlime returns, so all spawning must finish
            // inside that call.
            Destroy(aSplitManager);
        }
    }
}

/// <summary>
/// Handles the split events for slime splits
/// </summary>
public class SlimeSplitManager : MonoBehaviour
{
    public GameObject SlimePrefab;
    public float MinAttachDelay = 0.5f;
    public float MaxAttachDelay = 2f;
    private GameObject _slimeA;
    private GameObject _slimeB;
    private Vector3 _directionOne = Vector3.zero;
    private Vector3 _directionTwo = Vector3.zero;

    /// <summary>
    /// Splits the slime into two slimes
    /// </summary>
    /// <param name="aSplitCount">The number of splits for the new slimes to have.</param>
    /// <param name="aLayer">The layer the new slimes will occupy.</param>
    public void SplitSlime(int aSplitCount, string aLayer)
    {
        SplitSlime(aSplitCount, aLayer, null);
    }

    /// <summary>
    /// Splits the slime into two slimes
    /// </summary>
    /// <param name="aSplitCount">The number of splits for the new slimes to have.</param>
    /// <param name="aLayer">The layer the new slimes will occupy.</param>
    /// <param name="aSpawner">The wave spawner that is spawning this slime.</param>
    public void SplitSlime(int aSplitCount, string aLayer, RNRWaveSpawner aSpawner)
    {
        // Directions are worked out from the parent's position, before the children are spawned on
        // top of it.
        DetermineMoveDirections();

        for (int i = 0; i < 2; i++)
        {
            GameObject aSlime = (GameObject)Instantiate(SlimePrefab, transform.position, Quaternion.identity);
            RNRAIBehaviorHandler aSlimeAI = aSlime.GetComponentInChildren<RNRAIBehaviorHandler>();
            // New slimes start unattachable; their own RNRSlimeSplitter turns this back on after
            // its delay.
            aSlime.GetComponent<RNRLightningInteractable>().IsAttachable = false;
            RNRSpawnJumpBehavior aSlimeSpawnBehavior = aSlime.GetComponentInChildren<RNRSpawnJumpBehavior>();

            if (i == 0)
            {
                aSlimeSpawnBehavior.SetMoveDirection(_directionOne);
            }
            else
            {
                aSlimeSpawnBehavior.SetMoveDirection(_directionTwo);
            }

            RNRSlimeSplitter aSlimeSplitter = aSlime.GetComponent<RNRSlimeSplitter>();
            aSlimeSplitter.Splits = aSplitCount;
            aSlime.GetComponent<RNRSlimeSplitter>().Splits = aSplitCount;
            aSlimeAI.ActivateBehavior<RNRSpawnJumpBehavior>();
            RNRPlayArea.AddSecondaryObject(aSlime);

            // Registering with the spawner keeps split children counted in the wave.
            if (aSpawner != null)
            {
                aSpawner.SpawnedObjects.Add(aSlime);
                aSlimeSplitter.WaveSpawner = aSpawner;
            }

            if (i == 0)
                _slimeA = aSlime;
            else
                _slimeB = aSlime;
        }

        // The two children spawn at the same point and would collide with each other, so
        // collisions between them are ignored.
        Physics.IgnoreCollision(_slimeA.collider, _slimeB.collider);
    }

    /// <summary>
    /// Children move apart at right angles to the player's dominant axis: a player mostly to the
    /// side (|dx| &gt; |dy|) gives up/down, otherwise left/right.
    /// </summary>
    private void DetermineMoveDirections()
    {
        float aXDistance = Mathf.Abs(GlobalData.Player.VisualCenter.position.x - transform.position.x);
        float aYDistance = Mathf.Abs(GlobalData.Player.VisualCenter.position.y - transform.position.y);

        if (aXDistance > aYDistance)
        {
            _directionOne = new Vector3(0, -1, 0);
            _directionTwo = new Vector3(0, 1, 0);
        }
        else
        {
            //moving along the x
            _directionOne = new Vector3(1, 0, 0);
            _directionTwo = new Vector3(-1, 0, 0);
        }
    }
}
