/*
 * Animation controller for the Cuddly monster. It sets cardinal-facing clips on its optional Walk,
 * Melee and Ground Pound states. On death it waits ExplosionDelay seconds and then triggers its
 * explosive; the Killed handler raises _isDead, and Update counts time from that point.
 */
using UnityEngine;

public class RNR_MON_Cuddly_Anim_Controller : RNRAnimationController
{
	//-------------------------------------------------------------------------
    #region Instance Fields
    //-------------------------------------------------------------------------
    public RNRExplosive Explosive = null;
    public float ExplosionDelay = 1f;
    //-------------------------------------------------------------------------
    private float _explosionTimer = 0f;
    private bool _isDead = false;
    #endregion
    //-------------------------------------------------------------------------
    #region MonoBehavior Methods
    //-------------------------------------------------------------------------
    //INITIALIZATION
    public override void Start()
    {
        base.Start();

        // _isDead is set only when an Explosive is assigned, so Update never reaches
        // TriggerExplosion with a null field.
        GetComponent<RNRHealthComponent>().Killed += () => { if (Explosive != null) { _isDead = true; } };

        RNRAnimationState walkState = GetAnimationState("Walk");
        if(walkState != null)
        {
            walkState.Enter += SetAnimationByCardinalFacingDirection;
        }

        RNRAnimationState meleeState = GetAnimationState("Melee");
        if(meleeState != null)
        {
            meleeState.Enter += SetAnimationByCardinalFacingDirection;
        }

        RNRAnimationState groundPoundState = GetAnimationState("Ground Pound");
        if(groundPoundState != null)
        {
            groundPoundState.Enter += SetAnimationByCardinalFacingDirection;
        }
    }
    //-------------------------------------------------------------------------
    protected override void Update()
    {
        if (!_isDead)
        {
            return;
        }

        // The timer is checked before it is added to. With ExplosionDelay 1 and 0.25 s frames, it
        // reaches 1.0 after the fourth call, fails the strict check on the fifth, and fires on the
        // sixth.
        if(_explosionTimer > ExplosionDelay)
        {
            Explosive.TriggerExplosion();
            // Clearing the flag and the timer makes the explosion fire once per death.
            _isDead = false;
            _explosionTimer = 0f;
        }
        else
        {
            _explosionTimer += Time.deltaTime;
        }
    }
	#endregion
	//-------------------------------------------------------------------------
}
