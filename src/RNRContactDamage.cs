/*
 * Applies damage and knockback to tagged objects that touch this collider or trigger, and can keep
 * damaging them at a set interval while they stay in contact. RNRContactDamage decides when to
 * hit: on enter events, and from Update for objects in its contained list. It also swaps in
 * fireball or ice shot damage for enemy targets. RNRDamageInfo decides whether a hit lands and how
 * much it deals, resolving health and physics components, shield blocking and knockback direction.
 * With IsOncePerObject set, it remembers every affected owner until Clear is called, which
 * ClearDamagedObjects and OnDestroy both do.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deals damage to a RNRHealthComponent that comes in contact with the attached object.
/// </summary>
public class RNRContactDamage : MonoBehaviour
{
    /// <summary>
    /// Holds the target tags, damage amounts and knockback settings; each hit is delegated to its
    /// DamageObject.
    /// </summary>
    public RNRDamageInfo DamageInfo;
    /// <summary>
    /// Seconds that must pass between repeated damage ticks in Update.
    /// </summary>
    public float DamageInterval = 0.5f;
    public bool IsConstantDamage = true;// if true, will apply damage every damage interval;
    public bool IsDamageOnce = false;//if true will not damage an object twice while in contact
    /// <summary>
    /// Objects damaged and still in contact. Entries are added only after a hit lands or through
    /// AddContainedObject, and removed on exit events or when found destroyed or disabled in
    /// Update.
    /// </summary>
    private List<GameObject> _containedObjects = new List<GameObject>();
    private float _damageTimer;
    /// <summary>
    /// This object's own health, used only for the poison bump damage it takes when it hurts the
    /// player.
    /// </summary>
    private RNRHealthComponent _health;
    private RNRMessenger _messenger;

    public List<GameObject> ContainedObjects { get { return _containedObjects; } }

    public event EventsDelegatesAndEnums.NotifyHandler DamageApplied;

    private void Start()
    {
        _messenger = GetComponent<RNRMessenger>();
        _health = GetComponent<RNRHealthComponent>();
    }

    private void OnCollisionEnter(Collision aCollision)
    {
        DamageObject(aCollision.gameObject);
    }

    private void OnTriggerEnter(Collider aOther)
    {
        DamageObject(aOther.gameObject);
    }

    private void OnCollisionExit(Collision aCollision)
    {
        _containedObjects.Remove(aCollision.gameObject);
    }

    private void OnTriggerExit(Collider aOther)
    {
        _containedObjects.Remove(aOther.gameObject);
    }
    //Constantly make sure that the game object can be damaged
    private void Update()
    {
        // The timer advances only while something is contained, so after the list empties it keeps
        // its value and resumes from there.
        if (IsConstantDamage && _containedObjects.Count > 0)
        {
            // With an interval of 0.5 and frames of about 0.016 s, a tick fires roughly every 32
            // frames. The reset to 0 followed by the += means the next count starts at one frame's
            // delta.
            if (_damageTimer > DamageInterval)
            {
                // The loop runs backwards so removing an entry does not skip the element after it.
                for (int i = _containedObjects.Count - 1; i >= 0; i--)
                {
                    GameObject aObject = _containedObjects[i];

                    // Entries are dropped when the object is destroyed, or when it has a collider
                    // that is disabled. An object without a collider stays and is damaged.
                    if (aObject == null || aObject.collider != null && !aObject.collider.enabled)
                    {
                        _containedObjects.Remove(aObject);
                    }
                    else
                    {
                        DamageObject(aObject);
                    }
                }

                _damageTimer = 0;
            }

            _damageTimer += Time.deltaTime;
        }
    }

    //damages the object, and applies the knockback if the object is a rigidbody
    public void DamageObject(GameObject aOther)
    {
        // Returns without any effect when the component is disabled, when once-per-object damage
        // is on and the target is already contained, or when the player is in a hole or playing a
        // state whose name contains "Teleport".
        if (!enabled || ((DamageInfo.IsOncePerObject && _containedObjects.Contains(aOther))
            || (aOther.CompareTag("Player") && GlobalData.Player != null && GlobalData.Player.IsInHole)
            || (aOther.CompareTag("Player") && GlobalData.Player != null && GlobalData.Player.CurrentAnimationState.Name.Contains("Teleport"))))
            return;

        // Enemy and boss hits first recompute this object's damage from the player's projectile
        // items. For a buffed item, this also spends one buff charge per hit.
        if (aOther.tag == "Enemy" || aOther.tag == "Boss")
            GetEssenceBuffDamage();

        // This is true only when health damage was actually applied. Knockback alone or a shield
        // block counts as false, and then the object is not tracked, no event is raised, and the
        // object is not destroyed.
        if (DamageInfo.DamageObject(aOther))
        {
            if (!_containedObjects.Contains(aOther))
            {
                _containedObjects.Add(aOther);
            }

            OnDamageApplied();

            // Unity defers Destroy until the end of the frame, so the poison check below still
            // runs.
            if (IsDamageOnce)
                Destroy(gameObject);

            // When the object damages a player who has the dead finger, it takes poison bump
            // damage itself.
            if (aOther.tag == "Player" && _health != null)
            {
                if(GlobalData.Player.HasDeadFinger)
                    _health.TakeDamage(GlobalData.Player.PoisonBumpDamage);
            }
        }
    }

    /// <summary>
    /// Only projectiles tagged "FireBall" or "Ice Shot" change anything. Damage is the player's
    /// ability buffs plus the item's buffed or normal damage. For example, buffs 2, DamageBuffed 5
    /// and one charge give 7; the charge drops to 0 and the status icon is removed.
    /// </summary>
    private void GetEssenceBuffDamage()
    {
        if (tag == "FireBall")
        {
            RNRPlayer aPlayer = GlobalData.Player;

            if (aPlayer != null)
            {
                INVFireball aFireballItem = aPlayer.Inventory.GetItem("Fireball") as INVFireball;
                if (aFireballItem != null)
                {
                    int aDamage = GlobalData.Player.StatusEffects.AbilityBuffs;

                    if (aFireballItem.EssenceBuffCount > 0)//buff
                    {
                        aDamage += aFireballItem.DamageBuffed;
                        aFireballItem.EssenceBuffCount--;

                        if (aFireballItem.EssenceBuffCount <= 0)
                            GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Fire");
                    }
                    else//normal
                    {
                        aDamage += aFireballItem.DamageNormal;
                    }

                    RNRExplosive aExplosive = GetComponent<RNRExplosive>();

                    // With an enabled explosive, the computed damage goes to the explosion
                    // instead. Contact damage is switched off, so later DamageInfo.DamageObject
                    // calls apply no health damage but may still knock back.
                    if (aExplosive != null && aExplosive.enabled)
                    {
                        aExplosive.ExplosionInfo.DamageInfo.StaticDamage = aDamage;
                        DamageInfo.IsApplyDamage = false;
                        DamageInfo.StaticDamage = 0;
                    }
                    else
                    {
                        // The StaticDamage setter writes only the field for the current
                        // difficulty.
                        DamageInfo.StaticDamage = aDamage;
                    }
                }
            }
        }
        else if (tag == "Ice Shot")
        {
            RNRPlayer aPlayer = GlobalData.Player;

            if (aPlayer != null)
            {
                INVIceShot aIceShotItem = aPlayer.Inventory.GetItem("Ice Shot") as INVIceShot;
                if (aIceShotItem != null)
                {
                    int aDamage = GlobalData.Player.StatusEffects.AbilityBuffs;;

                    if (aIceShotItem.EssenceBuffCount > 0)//buff
                    {
                        aDamage += aIceShotItem.DamageBuffed;
                        aIceShotItem.EssenceBuffCount--;

                        if (aIceShotItem.EssenceBuffCount <= 0)
                            GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Ice");
                    }
                    else//normal
                    {
                        aDamage += aIceShotItem.DamageNormal;
                    }

                    DamageInfo.StaticDamage = aDamage;
                }
            }
        }
    }

    /// <summary>
    /// Empties both memories so once-per-object damage can hit the same objects again.
    /// </summary>
    public void ClearDamagedObjects()
    {
        DamageInfo.Clear();
        _containedObjects.Clear();
    }

    public void OnDamageApplied()
    {
        if (DamageApplied != null)
            DamageApplied();
    }

    /// <summary>
    /// Adds an object without duplicates, so Update will tick damage on it without a prior hit.
    /// </summary>
    public void AddContainedObject(GameObject aObject)
    {
        if (!_containedObjects.Contains(aObject))
            _containedObjects.Add(aObject);
    }

    public void RemoveContainedObject(GameObject aObject)
    {
        _containedObjects.Remove(aObject);
    }

    private void OnDestroy()
    {
        ClearDamagedObjects();
    }
}

/// <summary>
/// A plain serializable settings object. Copy it with CopyFrom, because assigning it shares the
/// same lists.
/// </summary>
[Serializable]
/// <summary>
/// Handles all of the damage and knockback information for a given RNRContactDamage object
/// </summary>
public class RNRDamageInfo
{
    public Transform Damager;//the source of the damage
    public List<string> Targets = new List<string>();//the tags that count as damageable
    public bool IsOncePerObject;//if true, the object will be damaged only once by this object
    public EventsDelegatesAndEnums.DamageType DamageType;
    public EventsDelegatesAndEnums.DamageMethod DamageMethod;  
    /// <summary>
    /// Filled only when IsOncePerObject is set. It records each object hit, plus its health and
    /// physics owners, so they are skipped until Clear runs.
    /// </summary>
    private List<GameObject> _affectedObjects = new List<GameObject>();
    public bool IsApplyDamage = true;
    public int StaticDamageNormal = 1;
    public int StaticDamageHard = 2;
    public float DamagePercentNormal = 0.25f;
    public float DamagePercentHard = 0.5f;
    public float FreezeLength = 1.5f;

    public bool IsApplyKnockback = true;
    public EventsDelegatesAndEnums.KnockbackType KnockbackType;
    public float KnockbackForce = 7.5f;

    public List<GameObject> AffectedObjects { get { return _affectedObjects; } }

    public float DamagePercent { get { return GlobalData.IsHardMode ? DamagePercentHard : DamagePercentNormal; } }

    /// <summary>
    /// Difficulty selects the pair. In hard mode, reads and writes use StaticDamageHard; otherwise
    /// they use StaticDamageNormal.
    /// </summary>
    public int StaticDamage { get { return GlobalData.IsHardMode ? StaticDamageHard : StaticDamageNormal; }
                              set { if (GlobalData.IsHardMode)
                                        StaticDamageHard = value; 
                                    else
                                        StaticDamageNormal = value; } }
    /// <summary>
    /// Returns true only when TakeDamage was called on a health component. Knockback can still
    /// happen when this returns false.
    /// </summary>
    public bool DamageObject(GameObject aObject)
    {
        //return if the object can't be damaged by the game object
        if ((IsOncePerObject && _affectedObjects.Contains(aObject)) || !Targets.Contains(aObject.tag))
            return false;

        // A player with a shield blocks the hit entirely: mana is drained, with no damage or
        // knockback, and nothing is recorded in the affected list.
        if (aObject.CompareTag("Player") && GlobalData.Player.Shield != null && Targets.Contains("Player"))
        {//handles shield blocking damage from a straight target, knockbacks, meh
            GlobalData.Player.Shield.DrainMana(this);
            return false;
        }

        bool aDamageApplied = false;
        bool aCanKnockBackObject = true;
        RNRHealthComponent aHealthOne = aObject.GetComponent<RNRHealthComponent>();

        if (aHealthOne == null)
        {
            // The health may sit on a parent, so this falls back to searching up the hierarchy.
            aHealthOne = UnityHelper.GetComponentUpward<RNRHealthComponent>(aObject.transform);
        }

        if (IsApplyDamage && aHealthOne != null && !_affectedObjects.Contains(aHealthOne.gameObject))
        {
            aHealthOne.TakeDamage(this);
            aDamageApplied = true;

            // A target brought to zero or fewer hit points is not knocked back.
            if (aHealthOne.HitPoints <= 0)
                aCanKnockBackObject = false;
        }

        RNRPhysicsHandler aPhysicsOne = aObject.GetComponent<RNRPhysicsHandler>();

        if (aCanKnockBackObject && IsApplyKnockback && aPhysicsOne != null && !_affectedObjects.Contains(aPhysicsOne.gameObject))
        {
            Vector3 aKnockDirection = GetKnockbackDirection(aPhysicsOne);
            aPhysicsOne.ApplyForce(aKnockDirection, KnockbackForce);
        }

        if (IsOncePerObject)
        {
            // Recording the parent owners too stops another collider of the same owner from being
            // hit again.
            _affectedObjects.Add(aObject);

            if (aHealthOne != null && aHealthOne.gameObject != aObject)
                _affectedObjects.Add(aHealthOne.gameObject);

            if (aPhysicsOne != null && aPhysicsOne.gameObject != aObject)
                _affectedObjects.Add(aPhysicsOne.gameObject);
        }

        return aDamageApplied;
    }

    public void Clear()
    {
        _affectedObjects.Clear();
    }

    /// <summary>
    /// Example: PercentMaxHealth with MaxHP 20 and 0.25 deals 5. PercentCurrentHealth with 3 HP and
    /// 0.25 gives 0.75, which is raised to the minimum of 1. Fractions are truncated, so 7.5
    /// becomes 7.
    /// </summary>
    public int GetDamageAmount(RNRHealthComponent aHealth)
    {
        float aDamageAmount = StaticDamage;

        if (DamageMethod == EventsDelegatesAndEnums.DamageMethod.PercentMaxHealth)
        {
            aDamageAmount = aHealth.MaxHP * DamagePercent;
        }
        else if (DamageMethod == EventsDelegatesAndEnums.DamageMethod.PercentCurrentHealth)
        {
            aDamageAmount = aHealth.HitPoints * DamagePercent;
        }

        if (aDamageAmount < 1)
            aDamageAmount = 1;

        return (int)aDamageAmount;
    }

    public Vector3 GetKnockbackDirection(RNRPhysicsHandler aTarget)
    {
        if (KnockbackType == EventsDelegatesAndEnums.KnockbackType.RotationParallel)
        {
            return Damager.right;
        }
        else if (KnockbackType == EventsDelegatesAndEnums.KnockbackType.RotationPerpendicular)
        {
            // Picks +1 or -1 by which side of the damager's up axis the target lies on, choosing
            // which perpendicular to return.
            float aUpDot = Vector3.Dot(aTarget.Origin.position - Damager.position, Damager.up) > 0 ? 1 : -1;
            return RNRHelper.GetPerpendicularLine(Damager.position, Damager.position + Damager.right, aUpDot);
        }
        // The default pushes straight away from the damager, along the vector from its position to
        // the target's origin.
        return aTarget.Origin.position - Damager.position;
    }

    /// <summary>
    /// The copy gets its own Targets list with the same tags and starts with an empty affected
    /// list, so it has hit nothing yet.
    /// </summary>
    public static RNRDamageInfo CopyFrom(RNRDamageInfo aInfo)
    {
        RNRDamageInfo aCopy = new RNRDamageInfo();
        aCopy.Damager = aInfo.Damager;
        aCopy.Targets.AddRange(aInfo.Targets);
        aCopy.IsOncePerObject = aInfo.IsOncePerObject;
        aCopy.IsApplyDamage = aInfo.IsApplyDamage;
        aCopy.DamageType = aInfo.DamageType;
        aCopy.DamageMethod = aInfo.DamageMethod;
        aCopy.StaticDamageNormal = aInfo.StaticDamageNormal;
        aCopy.StaticDamageHard = aInfo.StaticDamageHard;
        aCopy.DamagePercentNormal = aInfo.DamagePercentNormal;
        aCopy.DamagePercentHard = aInfo.DamagePercentHard;
        aCopy.FreezeLength = aInfo.FreezeLength;
        aCopy.IsApplyKnockback = aInfo.IsApplyKnockback;
        aCopy.KnockbackForce = aInfo.KnockbackForce;
        aCopy.KnockbackType = aInfo.KnockbackType;
        return aCopy;
    }
}
