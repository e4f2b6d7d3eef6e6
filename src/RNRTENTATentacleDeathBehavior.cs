/*
 * Runs the boss's fall, roam and rise sequence once all tentacles are killed, which forces this
 * behavior on. Perform is a state machine over _bossState. Falling moves down until the boss is
 * below the shadow's height, then CompleteFall snaps it there, triggers the explosion, enables the
 * collider and starts Roaming. Roaming moves in a random planar direction, reflecting off raycast
 * hits, for RoamLength seconds. CompleteRoam then disables the collider, records the ground
 * position and starts Rising. Rising waits RiseDelay and climbs back by the fall height, then
 * hands off to the regrowth behavior. The shadow is unparented while airborne and reparented on
 * landing. The eyes roll on a fixed interval throughout, and Perform itself never returns true.
 */
using UnityEngine;

public class RNRTENTATentacleDeathBehavior : RNRActivateBehavior 
{
	/// <summary>
	/// Overwritten in Start with the spikes from the scene's boss data object.
	/// </summary>
	public Transform[] Spikes = new Transform[0]; //Set by data

    public RNR_BOSS_TENTA_Anim_Controller AnimController;
    public Transform Shadow;
    public RNRExplosive Explosive;
    public RNRDamageInfo DamageInfo;
    public Transform HeadCenter;
    public float HeadRadius = 4; 
    public float FallSpeed = 10;
    public float FallAcceleration = 0.35f;
    public AudioClip LandSound;

    private GameObject _damagedSpike;
    private Vector3 _fallStart = Vector3.zero;
    private Vector3 _fallEnd = Vector3.zero;
    private EventsDelegatesAndEnums.TentacleBossState _bossState;

    public float RoamSpeed = 100;
    public float RoamAcceleration = 0.35f;
    public float RoamLength = 5;
    public LayerMask BounceLayers;
    public float BounceDistance = 2;
    private float _roamTimer;
    private Vector3 _direction = Vector3.zero;

    public float EyeRollInterval = 1;
    private float _rollTimer;

    public float RiseSpeed = 75;
    public float RiseAcceleration = 0.6f;
    public float RiseDelay = 1.5f;
    private float _riseTimer;
    private float _riseDistance;

    protected override void Start()
    {
        base.Start();

        // Casts the first object of that type found in the scene, so one must exist before this
        // Start runs.
        RNRTentamanBossData tentamanData = (RNRTentamanBossData)FindObjectOfType(typeof(RNRTentamanBossData));
        Spikes = tentamanData.Spikes;

        AnimController.AllTentaclesKilled += ActivateFallBehavior;
        BehaviorStarted += BeginFall;
        BehaviorExited += EndFall;
        // EndFall runs whether the behavior is exited or completed, so the shadow parent, land
        // sound and lightning flags are restored either way.
        BehaviorCompleted += EndFall;
    }

    private void ActivateFallBehavior()
    {
        Handler.ForceActivateBehavior<RNRTENTATentacleDeathBehavior>();
    }

    private void BeginFall(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetSpeed(FallSpeed);
        Handler.Actor.SetAcceleration(FallAcceleration);

        // Detaching the shadow keeps it on the ground while the body falls, and its y becomes the
        // landing height.
        Shadow.transform.parent = null;
        _bossState = EventsDelegatesAndEnums.TentacleBossState.Falling;
        _fallStart = Handler.transform.position;
        _fallEnd = Handler.transform.position;
        _fallEnd.y = Shadow.position.y;
        // The fall height is reused as the rise height: starting at y 12 over a shadow at y 4
        // gives 8.
        _riseDistance = _fallStart.y - _fallEnd.y;
        _riseTimer = 0;

        _roamTimer = 0;
        _rollTimer = 0;

        Handler.Actor.ResetMotor();
        AnimController.RollEyes();

        _damagedSpike = null;
    }

    private void EndFall(RNRAIBehavior aBehavior)
    {
        Shadow.transform.parent = Handler.transform;

        if (LandSound != null)
        {
            // _soundFX comes from the base class, and without it only an error is logged.
            if (_soundFX != null)
			{
                _soundFX.PlaySFX(LandSound);
			}
			else 
			{
				Debug.LogError(name + " does not have an RNRSoundFX Component, please add one");
			}
        }

        RNRLightningInteractable interactable = Handler.GetComponent<RNRLightningInteractable>();
        if (interactable != null)
        {
            interactable.IsAttachable = true;
            interactable.IsConductor = true;
        }
    }

    public override bool Perform()
    {
        // Eye roll logic
        if(_rollTimer > EyeRollInterval)
        {
            AnimController.RollEyes();
            _rollTimer = 0;
        }
        
        _rollTimer += Time.deltaTime;


        if (_bossState == EventsDelegatesAndEnums.TentacleBossState.Falling)
        {
            // Fall logic
            if (Handler.transform.position.y < _fallEnd.y)
            {
                CompleteFall();

                // Returning false keeps this behavior current across the state change.
                return false;
            }

            Handler.Actor.Move(Vector3.down);
        }
        else if (_bossState == EventsDelegatesAndEnums.TentacleBossState.Roaming)
        {
            // Roam logic
            if (_roamTimer > RoamLength)
            {
                CompleteRoam();

                return false;
            }

            // Bounce off walls
            RaycastHit hit;
            // The ray reaches 0.1 past BounceDistance and only hits colliders on BounceLayers.
            if (Physics.Raycast(Handler.transform.position, _direction, out hit, BounceDistance + 0.1f, BounceLayers.value))
            {
                // The heading is mirrored about the surface normal, and the motor is reset before
                // the next Move.
                _direction = Vector3.Reflect(_direction, hit.normal);

                Handler.Actor.ResetMotor();
            }

            _roamTimer += Time.deltaTime;

            Handler.Actor.Move(_direction);
        }
        else
        {
            // Rise logic
            if (_riseTimer > RiseDelay)
            {
                // _fallEnd now holds the roam end position, so with a ground y of 4 and a rise
                // distance of 8 the rise ends above 12.
                if (Handler.transform.position.y > _fallEnd.y + _riseDistance)
                {
                    CompleteRise();

                    return false;
                }

                Handler.Actor.Move(Vector3.up);
            }

            // The timer keeps counting after the delay, but once it passes RiseDelay, only the
            // height check matters.
            _riseTimer += Time.deltaTime;
        }

        return false;
    }

    private void CompleteFall()
    {
        Handler.transform.position = _fallEnd;
        _bossState = EventsDelegatesAndEnums.TentacleBossState.Roaming;

        Handler.Actor.ResetMotor();
        Handler.Actor.SetSpeed(RoamSpeed);
        Handler.Actor.SetAcceleration(RoamAcceleration);
        // Acceleration and deceleration stay off while roaming, and CompleteRoam turns them back
        // on for the rise.
        Handler.Actor.Motor.IsUseAcceleration = false;
        Handler.Actor.Motor.IsUseDeceleration = false;

        Shadow.transform.parent = Handler.transform;
        Handler.collider.enabled = true;

        Explosive.TriggerExplosion();

        // A random point in the unit sphere with z dropped gives a heading in the x-y plane.
        _direction = UnityEngine.Random.insideUnitSphere;
        _direction.z = 0;
        _roamTimer = 0;
    }

    private void CompleteRoam()
    {
        Handler.Actor.ResetMotor();
        Handler.Actor.SetSpeed(RiseSpeed);
        Handler.Actor.SetAcceleration(RiseAcceleration);

        Handler.collider.enabled = false;
        _bossState = EventsDelegatesAndEnums.TentacleBossState.Rising;

        // The rise starts from where the roam ended, not from the original landing spot.
        _fallEnd = Handler.transform.position;
        Shadow.transform.parent = null;
        Handler.Actor.Motor.IsUseAcceleration = true;
        Handler.Actor.Motor.IsUseDeceleration = true;
    }

    private void CompleteRise()
    {
        Handler.Actor.ResetMotor();
        // The shadow is placed one rise distance below the boss before it is reparented, so it
        // matches the ground height at the roam's end.
        Shadow.transform.position = Handler.transform.position + Vector3.down * _riseDistance;
        Shadow.transform.parent = Handler.transform;
        Handler.ActivateBehavior<RNRTENTARegrowthBehavior>();
    }

    public override void DebugDraw()
    {
        base.DebugDraw();

        if (HeadCenter != null)
        {
            // Shows the head radius when HeadCenter is assigned.
            Gizmos.DrawWireSphere(HeadCenter.position, HeadRadius);
        }
    }
}
