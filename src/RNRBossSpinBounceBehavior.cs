/*
 * Moves a boss that spins and bounces off surfaces in BounceLayers while four totems circle a
 * center point, each joined to it by a lightning arc. Start hooks the behavior's start and
 * complete events and the boss's Killed event, then builds the arc pool; each start of the
 * behavior respawns any missing totems. Update runs each frame while the component is enabled,
 * whether or not this behavior is current: it sets speed from lost health and eases each live
 * totem toward its slot on a ring whose radius swings with a sine wave. Perform counts bounce
 * time; once BounceLength passes, the next bounce aims the boss at the attack marker, and the
 * behavior finishes only when the boss is above that marker with both animations on a frame that
 * is a multiple of four.
 */
using UnityEngine;

public class RNRBossSpinBounceBehavior : RNRPatternBehavior 
{
    public Transform AttackMarker;
    public exSpriteAnimation FaceAnim;
    public exSpriteAnimation HatAnim;
    private float _bounceTimer;
    public LayerMask BounceLayers;

    private float _speedBoost;
    public float BounceLength = 15;
    public float StartSpeed = 5;
    public float MaxSpeed = 100;
    private Vector3 _direction = Vector3.zero;

    public GameObject SpawnParticle;
    public float ParticleSpawnOffset = 750;

    public GameObject ArcPrefab;
    public GameObject TotemPrefab;
    public Transform TotemCenter;
    /// <summary>
    /// GetOffsetDirection gives four directions, one for each index 0 to 3, so this count and those
    /// directions must stay in step.
    /// </summary>
    private int _totemCount = 4;

    public float MaxTotemDistance = 400;
    public float MinTotemDistance = 100;
    private float _totemTimer;
    private float _totemDistance;

    public float TotemSpeed = 50;

    public RNRHealthComponent[] Totems = new RNRHealthComponent[4];
    public RNRLightningArc[] Arcs = new RNRLightningArc[4];

    private float _speed;

    public Transform[] TotemSpawnPoints = new Transform[0];

    /// <summary>
    /// Fraction of health lost: 0 at full health and 1 at zero hit points.
    /// </summary>
    public float SpeedModifier
    {
        get
        {
            return _speedBoost;
        }
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        RNRGuardianBossData bossData = (RNRGuardianBossData)FindObjectOfType(typeof(RNRGuardianBossData));
        // Any AttackMarker set in the inspector is replaced by the scene's boss data marker.
        AttackMarker = bossData.AttackMarker;

        BehaviorStarted += BeginSpinBounce;
        BehaviorCompleted += EndSpinBounce;

        // Totems are destroyed when the boss dies.
        Handler.Actor.HealthComponent.Killed += RemoveTotems;

        SetupTotems();
    }

    void RemoveTotems()
    {
        for (int i = 0; i < Totems.Length; i++)
        {
            var totem = Totems[i];

            if (totem != null)
            {
                totem.KillObject();
            }
        }
    }

	void SetupTotems () 
    {
        // Both arrays are rebuilt at _totemCount length. The totem slots stay null until the first
        // RefillTotems spawns them.
        Totems = new RNRHealthComponent[_totemCount];
        Arcs = new RNRLightningArc[_totemCount];

        // Sets _totemDistance before any totem is placed; the call also advances the sine timer.
        GetTotemDistance();

        for (int i = 0; i < _totemCount; i++)
        {
            var arc = Instantiate(ArcPrefab, TotemCenter.position, Quaternion.identity) as GameObject;
            arc.transform.parent = TotemCenter;
            // Arcs start hidden; PlaceTotems shows only those whose totem is alive.
            arc.gameObject.SetActive(false);

            Arcs[i] = arc.GetComponent<RNRLightningArc>();
        }
    }

	public RNRHealthComponent AddTotem(int aIndex) 
    {
        // Example: index 1 with a distance of 250 spawns the totem 250 units along
        // -TotemCenter.up.
        Vector3 pos = TotemCenter.position + (GetOffsetDirection(aIndex) * _totemDistance);

        var go = Instantiate(TotemPrefab, pos, Quaternion.identity) as GameObject;
        go.SendMessage("SetGuardian", Handler.Actor);

        // Stops the boss's parent collider and the new totem from colliding with each other.
        Physics.IgnoreCollision(transform.parent.collider, go.collider);

        if (SpawnParticle != null)
        {
            // The particle is offset ParticleSpawnOffset units along -z from the totem position.
            Instantiate(SpawnParticle, pos - Vector3.forward * ParticleSpawnOffset, Quaternion.identity);
        }

        return go.GetComponent<RNRHealthComponent>();
    }

    public void RefillTotems()
    {
        for (int i = 0; i < Totems.Length; i++)
        {
            var totem = Totems[i];

            // Only null slots are refilled. Destroyed Unity objects compare equal to null, so
            // killed totems count as missing.
            if (totem == null)
            {
                Totems[i] = AddTotem(i);
            }
        }
    }

    void  BeginSpinBounce (RNRAIBehavior aBehavior) 
    {
        Handler.Actor.SetAnimationState("Spin");
        // A random direction in the XY plane. Its length is under 1 and is not normalized.
        _direction = UnityEngine.Random.insideUnitSphere;
        _direction.z = 0;

        _bounceTimer = 0f;

        RefillTotems();
    }

    void EndSpinBounce(RNRAIBehavior aBehavior)
    {
        Handler.Actor.SetAnimationState("Idle");
    }
    
    public override bool Perform()
    {
        // After BounceLength seconds the timer stops growing, and the finish test runs on every
        // frame from then on.
        if (_bounceTimer > BounceLength)
        {
            // Both animations must sit on frames that are multiples of four. For example, frames 8
            // and 4 pass, but 8 and 9 do not.
            if (FaceAnim.GetCurFrameIndex() % 4 == 0 &&
                HatAnim.GetCurFrameIndex() % 4 == 0)
            {
                if (Handler.Actor.VisualCenter.position.y > AttackMarker.position.y)
                {
                    return true;
                }
            }
        }
        else
        {
            _bounceTimer += Time.deltaTime;
        }

        RaycastHit hit;
        // The ray is as long as the totem ring's radius, so the boss bounces when a surface comes
        // within that radius.
        if ( Physics.Raycast(transform.position, _direction, out hit, _totemDistance + 0.1f, BounceLayers.value))
        {
            _direction = Vector3.Reflect(_direction, hit.normal);
            Handler.Actor.ResetMotor();

            if (_bounceTimer > BounceLength)
            {
                // Once bounce time is over, the next hit sends the boss toward the attack marker
                // instead of reflecting it.
                _direction = AttackMarker.transform.position - Handler.Actor.VisualCenter.position;
            }
        }

        Debug.DrawLine(transform.position, transform.position + _direction.normalized * _totemDistance);
        Handler.Actor.Move(_direction);

        return false;
    }

    void Update()
    {
        SetCurrentSpeed();
        PlaceTotems();
    }

    private void SetCurrentSpeed()
    {
        // The float casts keep the ratio fractional. Example: MaxHP 100 and HitPoints 40 give 0.6,
        // so with the defaults the speed is min(5 + 60, 100) = 65.
        _speedBoost = (float)(Handler.Actor.MaxHP - Handler.Actor.HitPoints) / (float)Handler.Actor.MaxHP;
        _speed = Mathf.Min(StartSpeed + (_speedBoost * MaxSpeed), MaxSpeed);
        Handler.Actor.SetSpeed(_speed);
    }

    private void PlaceTotems()
    {
        GetTotemDistance();

        Vector3 dir = Vector3.zero;
        Vector3 target = Vector3.zero;
        Vector3 force = Vector3.zero;

        for (int i = 0; i < Totems.Length; i++)
        {
            var totem = Totems[i];

            if (totem == null || totem.HitPoints <= 0)
            {
                // Missing or dead totems are skipped and their arcs hidden.
                Arcs[i].gameObject.SetActive(false);
                continue;
            }

            target = TotemCenter.position + GetOffsetDirection(i) * _totemDistance;

            dir = target - totem.Center.position;
            // Each frame the totem steps _speed units toward its slot, with no deltaTime scaling.
            // The step is clipped to the remaining gap, so the totem never overshoots; a 30-unit
            // gap at speed 65 moves exactly 30.
            force = dir.normalized * _speed;

            if (force.magnitude > dir.magnitude)
            {
                force = dir;
            }

            totem.transform.position += force;
                
            var arc = Arcs[i];
            arc.gameObject.SetActive(true);
            arc.Place(TotemCenter.position, totem.transform.position);
        }
    }

    void GetTotemDistance()
    {
        // With the defaults, delta is 150 and the midpoint is 250, so the radius swings between
        // 100 and 400.
        float delta = (MaxTotemDistance - MinTotemDistance) / 2;
        float quadMid = MinTotemDistance + delta;

        _totemDistance = quadMid + (delta * Mathf.Sin(_totemTimer));

        _totemTimer += Time.deltaTime;
    }

    Vector3 GetOffsetDirection(int aIndex)
    {
        // Index 0 maps to right, 1 to down, 2 to left, and 3 or higher to up, all relative to
        // TotemCenter's axes.
        if (aIndex > 2)
        {
            return TotemCenter.up;
        }
        if (aIndex > 1)
        {
            return -TotemCenter.right;
        }
        if (aIndex > 0)
        {
            return -TotemCenter.up;
        }

        return TotemCenter.right;
    }

    public override void DebugDraw()
    {
        base.DebugDraw();

        if (AttackMarker != null)
        {
            Gizmos.color = Color.green;
            // Draws a 2000-unit green horizontal line at the height the boss must rise above to
            // finish.
            Gizmos.DrawLine(AttackMarker.transform.position - Vector3.right * 1000,
                AttackMarker.transform.position + Vector3.right * 1000);
        }
    }
}
