/*
 * Runs a single-caster vortex attack. SetupSuperAttack places the boss at StartPoint and clears
 * the clones. When started, the boss plays "Big Cast", spawns VortexPrefab once after
 * VortexSpawnDelay, and returns to RNRRuinAttackSelectBehavior after BehaviorLength or as soon as
 * the spawned vortex is gone.
 */
using UnityEngine;

public class RNRRuinSuperAttackBehavior : RNRActivateBehavior
{
    public RNRCloneHandler CloneHandler;
    public Transform StartPoint;
    public GameObject VortexPrefab;
    public Transform VortexSpawnPoint;
    public float BehaviorLength = 6.0f;
    public float VortexSpawnDelay = 0.6f;

    private bool _hasVortexSpawned = false;
    private float _timer;
    private GameObject _vortex;

    //--------------------------------
    // Public Methods
    //--------------------------------

    public void SetupSuperAttack(ref Vector3[] aStartPositions)
    {
        aStartPositions[0] = StartPoint.position;
        CloneHandler.ClearClones();
    }

    //--------------------------------
    // Overriden Methods
    //--------------------------------

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginBehavior;
    }

    //--------------------------------
    // Private Methods
    //--------------------------------

    private void BeginBehavior(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetAnimationState("Big Cast");
        _timer = 0;
        _hasVortexSpawned = false;
    }

    public override bool Perform()
    {
        // Unity's == reports a destroyed GameObject as null, so destroying the vortex ends the
        // attack early. The _hasVortexSpawned check stops the field's initial null from ending the
        // attack before the spawn.
        if (_timer > BehaviorLength || (_hasVortexSpawned && _vortex == null))
        {
            Handler.ActivateBehavior<RNRRuinAttackSelectBehavior>();
        }

        // Spawns only once per run; BeginBehavior clears the flag for the next run.
        if (_hasVortexSpawned == false && _timer > VortexSpawnDelay)
        {
            _vortex = (GameObject)Instantiate(VortexPrefab, VortexSpawnPoint.position, Quaternion.identity);
            _hasVortexSpawned = true;
        }

        _timer += Time.deltaTime;
        return false;
    }
}
