/*
 * Pulls physics objects inside its sphere trigger toward the center through timed phases, then
 * explodes and removes itself. Trigger enter and exit keep a list of RNRPhysicsHandler components,
 * found on the collider or through GetComponentUpward. Each physics step advances the timer,
 * switches sprite animations by phase and applies the pull. Pull strength grows toward the center:
 * the player is drawn straight in within its own force range, while other objects get an angled
 * push with a speed cap.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adds gravitational pull to the center of this 
/// </summary>
public class RNRVortex : MonoBehaviour 
{
    private List<RNRPhysicsHandler> _affectedObjects = new List<RNRPhysicsHandler>();

    public exSprite Sprite;

    public float LifeTime = 5.0f;
    public float SpinUpTime;
    public float DestroyDelay;

    public float MinForce = 1.0f;
    public float MaxForce = 10.0f;

    public float PullAngleOffset = 45.0f;

    private RNRExplosive _explosive;
    private float _timer;
    private float _radius;
    private bool _isApplyPull = true;

    public float PlayerPullMin = 1.0f;
    public float PlayerPullMax = 2.0f;

    public GameObject VortexBeginParticle;
    public GameObject VortexEndParticle;

    void Awake()
    {
        if (RNRRotatingRoomManager.Instance != null)
        {
            RNRRotatingRoomManager.Instance.AddDynamicObject(gameObject);
        }
    }

	void Start () 
    {
        _timer = 0.0f;

        if (VortexBeginParticle != null)
            GameObject.Instantiate(VortexBeginParticle, this.transform.position, VortexBeginParticle.transform.rotation);

        // The pull scales force by distance against this radius, so the object needs a
        // SphereCollider.
        _radius = this.GetComponent<SphereCollider>().radius;

        _explosive = GetComponent<RNRExplosive>() as RNRExplosive;
	}

    void OnTriggerEnter(Collider aOther)
    {
        RNRPhysicsHandler physicsHandler = aOther.GetComponent<RNRPhysicsHandler>();
        if (physicsHandler == null)
        {
            physicsHandler = aOther.transform.GetComponentUpward<RNRPhysicsHandler>();
        }

        if (physicsHandler != null)
        {
            _affectedObjects.Add(physicsHandler);
        }
    }

    void OnTriggerExit(Collider aOther)
    {
        RNRPhysicsHandler physicsHandler = aOther.GetComponent<RNRPhysicsHandler>();
        if (physicsHandler == null)
        {
            physicsHandler = aOther.transform.GetComponentUpward<RNRPhysicsHandler>();
        }
        _affectedObjects.Remove(physicsHandler);
    }

    void FixedUpdate()
    {
        // With SpinUpTime 1, LifeTime 5 and DestroyDelay 0.5, the loop animation starts after 1
        // second. After 6 seconds the out animation, explosion and end particle fire and pulling
        // stops, and after 6.5 the object is destroyed.
        if (_timer > SpinUpTime + LifeTime + DestroyDelay)
            Destroy(gameObject);
        else if (_timer > SpinUpTime + LifeTime)
        {
            exSpriteAnimState animation = Sprite.spanim.GetCurrentAnimation();
            // The name check keeps the out animation, explosion and particle from repeating on
            // every step of the final phase.
            if (animation == null || animation.name != "FX_Vortex_Out")
            {
                Sprite.spanim.Play("FX_Vortex_Out");
                _explosive.TriggerExplosion();
                if (VortexEndParticle != null)
                    GameObject.Instantiate(VortexEndParticle, this.transform.position, VortexEndParticle.transform.rotation);
            }
            _isApplyPull = false;
        }
        else if (_timer > SpinUpTime)
        {
            exSpriteAnimState animation = Sprite.spanim.GetCurrentAnimation();
            if (animation == null || animation.name != "FX_Vortex_Loop")
            {
                Sprite.spanim.Play("FX_Vortex_Loop");
            }
        }

        ApplyPhysicsPull();
        _timer += Time.deltaTime;
    }

    private void ApplyPhysicsPull()
    {
        if (!_isApplyPull)
            return;

        // Runs backward so that removing a destroyed handler, which Unity compares equal to null,
        // skips no entry.
        for (int i = _affectedObjects.Count - 1; i >= 0; i--)
        {
            RNRPhysicsHandler physicsHandler = _affectedObjects[i];
            if (physicsHandler == null)
            {
                _affectedObjects.Remove(physicsHandler);
                continue; 
            }

            if (!physicsHandler.enabled)
                continue;

            Vector3 vectorToVortex = this.transform.position - physicsHandler.Origin.position;
            float angleToVortex = UnityHelper.Vector2ToAngle(vectorToVortex) - PullAngleOffset;
            // This is 1 at the center and 0 at or beyond the radius. At distance 1 with radius 2,
            // the default forces give 1 + 9 × 0.5 = 5.5.
            float distanceProportion = 1 - Mathf.Clamp01(vectorToVortex.magnitude / _radius);
            float magnitudeToPull = MinForce + (MaxForce - MinForce) * distanceProportion;

            if (physicsHandler.tag == "Player")
            {
                magnitudeToPull = PlayerPullMin + (PlayerPullMax - PlayerPullMin) * distanceProportion;
                physicsHandler.rigidbody.AddForce(vectorToVortex.normalized * magnitudeToPull * Time.deltaTime, ForceMode.VelocityChange);
                continue;
            }

            // Offsetting the angle by PullAngleOffset pushes objects around the center rather than
            // straight in. Force is scaled by the step time as a velocity change, and speed is
            // then capped at MaxForce.
            physicsHandler.rigidbody.AddForce(UnityHelper.AngleToXYVector(angleToVortex).normalized * magnitudeToPull * Time.deltaTime, ForceMode.VelocityChange);

            if (physicsHandler.rigidbody.velocity.magnitude > MaxForce)
            {
                physicsHandler.rigidbody.velocity = physicsHandler.rigidbody.velocity.normalized * MaxForce;
            }
        }
    }

    void OnDestroy()
    {
        _affectedObjects.Clear();
    }
}
