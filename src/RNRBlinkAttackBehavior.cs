/*
 * Teleports the actor beside the player and fires a beam. It starts on the distance trigger or,
 * when IsAttackOnDamage is set, on any damage taken. Perform runs the timed steps: after
 * BlinkDelay the actor blinks to a random unobstructed cardinal point around the player and faces
 * them; after a further AttackDelay a beam spawns in the facing direction; after EndDelay the
 * behavior completes. _hasBlinked and _hasAttacked make each step happen once per run, and
 * BeginBlinkAttack clears them.
 */
using System.Collections.Generic;

using UnityEngine;

public class RNRBlinkAttackBehavior : RNRDistanceActivateBehavior
{
    public string AttackAnimState = string.Empty;
    public GameObject BlinkParticle;
    public GameObject BeamPrefab;
    public float BlinkDelay = 0.25f;
    public float AttackDelay = 0.20f;
    public float EndDelay = 1.0f;
    public float BeamSpawnOffset = 0.25f;
    public float MinBlinkDistanceToPlayer = 1.0f;
    public float MaxBlinkDistanceToPlayer = 4.0f;
    public float BeamLifeTime = 0.5f;
    public bool IsAttackOnDamage = true;

    public Vector3 BeamOffsetNorth = Vector3.zero;
    public Vector3 BeamOffsetWest = Vector3.zero;
    public Vector3 BeamOffsetEast = Vector3.zero;
    public Vector3 BeamOffsetSouth = Vector3.zero;
    public Vector3 ParticleOffset = Vector3.zero;
    public LayerMask ObstructionLayers;

    private bool _hasBlinked = false;
    private bool _hasAttacked = false;
    private float _timer = 0.0f;

    protected override void Start()
    {
        base.Start();

        Handler.Actor.HealthComponent.DamageTaken += new EventsDelegatesAndEnums.DamageEvent(AttackOnDamage);

        BehaviorStarted += new EventsDelegatesAndEnums.BehaviorEventHandler(BeginBlinkAttack);
    }

    private void AttackOnDamage(RNRDamageInfo aDamageInfo)
    {
        if (IsAttackOnDamage == false)
            return;

        // Forced even over a running behavior, and the restart resets the timer and flags through
        // BeginBlinkAttack.
        Handler.ForceActivateBehavior<RNRBlinkAttackBehavior>();
    }

    private void BeginBlinkAttack(RNRAIBehavior aBehavior)
    {
        _timer = 0.0f;
        _hasBlinked = false;
        _hasAttacked = false;

        Handler.Actor.ResetMotor();
        Handler.Actor.SetAnimationState(AttackAnimState);
    }

	public override bool Perform()
	{
        // With the defaults, nothing happens up to 0.25 s, the blink comes after 0.25 s, the beam
        // after 0.45 s, and completion after 1.45 s.
        if (_timer > BlinkDelay + AttackDelay + EndDelay)
            return true;

        // Because the checks are else-if, a single frame that jumps past BlinkDelay + AttackDelay
        // from below BlinkDelay goes straight to the beam without blinking.
        if (_timer > BlinkDelay + AttackDelay)
            SpawnAttackBeam();
        else if (_timer > BlinkDelay)
            BlinkToPosition();


        _timer += Time.deltaTime;

        return false;
	}


    private void SpawnAttackBeam()
    {
        if (_hasAttacked == true)
            return;

        // Spawn the correct beam.
        Vector3 aDirection = RNRHelper.CardinalDirectionToXYVector(Handler.Actor.CardinalFacingDirection);
        // The beam is placed at the per-direction offset and rotated to the facing direction.
        GameObject aBeam = (GameObject)Instantiate(BeamPrefab, _transform.position + GetPlaceOffset(), RNRHelper.GetZRotation(aDirection));
        // Each beam is destroyed BeamLifeTime seconds after it spawns.
        Destroy(aBeam, BeamLifeTime);

        _hasAttacked = true;
    }

    private Vector3 GetPlaceOffset()
    {
        switch (Handler.Actor.CardinalFacingDirection)
        {
            case EventsDelegatesAndEnums.CardinalDirection.East:
                return BeamOffsetEast;
            case EventsDelegatesAndEnums.CardinalDirection.North:
                return BeamOffsetNorth;
            case EventsDelegatesAndEnums.CardinalDirection.West:
                return BeamOffsetWest;
            case EventsDelegatesAndEnums.CardinalDirection.South:
                return BeamOffsetSouth;
            default:
                return Vector3.zero;
        }
    }

    private void BlinkToPosition()
    {
        if (_hasBlinked == true)
            return;

        // Choose a random distance within the min and max blink distances.
        float aBlinkDistance = UnityEngine.Random.Range(MinBlinkDistanceToPlayer, MaxBlinkDistanceToPlayer);

        // Get four valid positions around the player.
        Vector3 aPlayerPos = GlobalData.Player.VisualCenter.position;
        // Candidate landing points; only rays that hit nothing in ObstructionLayers add one.
        List<Vector3> aValidPositions = new List<Vector3>();
        // Saved before the move so a particle can mark the departure point.
        Vector3 aCurrentPos = Handler.Position;


        // Check to make sure each position is not obstructed.
        for(int i = 0; i < 4; i++)
        {
            // Loop indices 0 to 3 are cast to CardinalDirection, and the unit vector is scaled to
            // the blink distance.
            Vector3 aDirection = RNRHelper.CardinalDirectionToXYVector((EventsDelegatesAndEnums.CardinalDirection)i) * aBlinkDistance;

            // If direction is a valid vector.
            if (Physics.Raycast(aPlayerPos, aDirection, aBlinkDistance, ObstructionLayers.value) == false)
                aValidPositions.Add(aPlayerPos + aDirection);
        }


        // Prepare a fallback chosen position.
        Vector3 aChosenPosition = aPlayerPos + RNRHelper.CardinalDirectionToXYVector(
            (EventsDelegatesAndEnums.CardinalDirection)UnityEngine.Random.Range(0, 4)) * (MinBlinkDistanceToPlayer + ((MaxBlinkDistanceToPlayer - MinBlinkDistanceToPlayer) * 0.5f));

        // Set our position.
        if (aValidPositions.Count > 0)
            aChosenPosition = aValidPositions[UnityEngine.Random.Range(0, aValidPositions.Count)];

        // If every ray was blocked, the fallback is used unchecked: a random direction at the
        // midpoint distance, which is 1 + (4 - 1) × 0.5 = 2.5 units with the defaults.
        Handler.Position = aChosenPosition;

        // Faces from the new position toward the player.
        Handler.Actor.ForceSetFacingDirection(aPlayerPos - aChosenPosition);
        // Spawns one particle at the old position and one at the new position.
        Instantiate(BlinkParticle, aCurrentPos + ParticleOffset, BlinkParticle.transform.rotation);
        Instantiate(BlinkParticle, aChosenPosition + ParticleOffset, BlinkParticle.transform.rotation);
        _hasBlinked = true;
    }

    public override void DistanceActivate()
    {
        Handler.ActivateBehavior<RNRBlinkAttackBehavior>();
    }
}
