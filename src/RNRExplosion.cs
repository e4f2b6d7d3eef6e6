/*
 * Grows a damaging sphere from StartRadius to EndRadius over ExplodeLength seconds. SetupExplosion
 * copies an RNRExplosionInfo into the fields and the contact damage, and Start times the wave
 * animation to the explosion length. Each physics step widens the overlap sphere and passes
 * objects not yet in the contact damage's contained objects to ApplyExplosionEffect. That method
 * checks line of sight, deals damage, can chain other explosives and send a message, raises
 * ExplosionEffectApplied, then records the object as contained.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RNRExplosion : MonoBehaviour
{
    public event EventsDelegatesAndEnums.GameObjectEventHandler ExplosionEffectApplied;

    public float StartRadius;
    private float _currentRadius = 0.0f;
    public float EndRadius;
    private float _radiusTimer;
    public float ExplodeLength;

    private List<GameObject> _messagedObjects = new List<GameObject>();

    public bool IsRequireLOS;
    
    public LayerMask AffectLayers;
    public LayerMask ObstructionLayers;

    public exSprite Sprite;

    public RNRContactDamage ContactDamage;

    private string _contactMessage = string.Empty;

    private string _explosionAnim = string.Empty;

    /// <summary>
    /// Start reads _explosionAnim, so this must run before Start for the wave animation to play.
    /// The damage info's Damager is set to this explosion's transform.
    /// </summary>
    public void SetupExplosion(RNRExplosionInfo aExplosionInfo)
    {
        this.StartRadius= aExplosionInfo.StartRadius;
        this.EndRadius = aExplosionInfo.EndRadius;
        this._currentRadius = StartRadius;
        this._radiusTimer = 0f;
        this.ExplodeLength = aExplosionInfo.ExplosionLength;
        this.IsRequireLOS = aExplosionInfo.IsRequireLOS;
        this.ObstructionLayers = aExplosionInfo.ObstructionLayers;

        ContactDamage.IsConstantDamage = false;
        ContactDamage.DamageInfo = RNRDamageInfo.CopyFrom(aExplosionInfo.DamageInfo);
        ContactDamage.DamageInfo.Damager = transform;
        ContactDamage.DamageInfo.Clear();

        this._explosionAnim = aExplosionInfo.WaveAnimation;
        this._contactMessage = aExplosionInfo.ContactMessage;
    }

    // Use this for initialization
    void Start()
    {
        if (_explosionAnim != string.Empty)
        {
            Sprite.enabled = true;
            exSpriteAnimState highlightAnim = Sprite.spanim.GetAnimation(_explosionAnim);
            // Scales playback so the clip lasts exactly ExplodeLength: a 0.7 second clip with
            // ExplodeLength 0.35 plays at speed 2.
            highlightAnim.speed = highlightAnim.length / ExplodeLength;
            Sprite.spanim.Play(_explosionAnim);
            Sprite.Commit();
        }
        else
        {
            Sprite.enabled = false;
        }
    }

    // FixedUpdate is called at a fixed step
    void FixedUpdate()
    {
        // This is checked before the radius is recomputed. The step where the timer first passes
        // ExplodeLength therefore still applies a radius slightly past EndRadius, and destruction
        // follows on the next step.
        if (_currentRadius > EndRadius)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        // Growth is linear. With the defaults of 0.1 to 1.5 over 0.35 seconds, the radius is 0.8
        // at 0.175 seconds.
        _currentRadius = StartRadius + (EndRadius - StartRadius) * (_radiusTimer / ExplodeLength);

        Collider[] hits = Physics.OverlapSphere(this.transform.position, _currentRadius, AffectLayers.value);
        for (int i = 0; i < hits.Length; i++)
        {
            GameObject gameObject = hits[i].gameObject;
            if (!ContactDamage.ContainedObjects.Contains(gameObject))
                ApplyExplosionEffect(gameObject);
        }

        _radiusTimer += Time.deltaTime;
    }

    private void ApplyExplosionEffect(GameObject aOther)
    {
        bool isApplyDamage = true;
        // Objects behind ObstructionLayers get nothing and are not recorded, so they are tested
        // again on later steps.
        if (IsRequireLOS && Physics.Linecast(this.transform.position, aOther.transform.position, ObstructionLayers.value))
        {
            isApplyDamage = false;
        }

        if (isApplyDamage)
        {
            ContactDamage.DamageObject(aOther);

            RNRExplosive explosive = aOther.GetComponent<RNRExplosive>();
            // Chains only when the other explosive lists this explosion's tag as a triggerable.
            if (explosive != null && explosive.Triggerables.Contains(this.tag))
            {
                explosive.TriggerExplosion();
            }

            if (_contactMessage != string.Empty && ContactDamage.DamageInfo.Targets.Contains(aOther.tag))
            {
                aOther.SendMessage(_contactMessage, SendMessageOptions.DontRequireReceiver);
            }

            OnExplosionEffectApplied(aOther.gameObject);
            ContactDamage.AddContainedObject(aOther);
        }
    }

    public void OnExplosionEffectApplied(GameObject aGameObject)
    {
        if (ExplosionEffectApplied != null)
        {
            ExplosionEffectApplied(aGameObject);
        }
    }
}

[Serializable]
public class RNRExplosionInfo
{
    public LayerMask ObstructionLayers;

    public float StartRadius = .1f;
    public float EndRadius = 1.5f;
    public float ExplosionLength = .35f;

    public bool IsRequireLOS = true;

    public RNRDamageInfo DamageInfo = new RNRDamageInfo();
    
    public string WaveAnimation = string.Empty;

    public string ContactMessage = string.Empty;
}
