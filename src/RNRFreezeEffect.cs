/*
 * Pauses an actor while it is stunned or frozen and restores it afterwards. Start subscribes to
 * the health component's freeze, unfreeze, kill and damage events, and picks a point to place
 * effects at. StunActor and FreezeActor both call DisableObject, which turns off animation, AI,
 * motor and squash components and pauses firing bullet-hell launchers. EnableObject reverses this
 * and resumes the launchers it cached. Update counts the stun timer toward StunDuration and then
 * ends the stun; taking damage or calling StunWiggle can end it sooner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EventsDelegatesAndEnums;

//Class to handle an actor that can be frozen

public class RNRFreezeEffect : MonoBehaviour {

	/// <summary>
	/// Set only by StunActor and cleared by EndStun. A freeze from the health component leaves it
	/// untouched, which is why IsStunnedOrFrozen also checks Health.IsFrozen.
	/// </summary>
	private bool _isStunned;
	//Message handling
	private RNRMessenger _messenger;
	//Components to control
	public RNRHealthComponent Health;
	public exSpriteAnimation SpriteAnim;
	public RNRAIBehaviorHandler AIHandler;
	public RNRActorMotor Motor;
	public RNRSquashStretchAnimator SquashStretch;
    public RNRAnimationController AnimController;
	//Center of sprite
	private Transform _centerPoint;
	//Particle effect for stun
	public GameObject StunParticle;
    public GameObject StunIcon;
    public GameObject FreezeEndParticle;
	public Vector3 ParticleOffset = Vector3.zero;
	//Stun properties
    public float StunDuration = 5f;
    public string FreezeAnimState = string.Empty;
	private float _stunTimer;
	/// <summary>
	/// Holds the launchers that were firing when DisableObject ran. EnableObject resumes each one
	/// and then clears the list, so only launchers this component paused get resumed.
	/// </summary>
	private List<RNRBulletHellLauncher> _activeLaunchers = new List<RNRBulletHellLauncher>();
    /// <summary>
    /// Filled in Start from a child leg controller. It stays null when there is none, and every use
    /// checks for that.
    /// </summary>
    private exSpriteAnimation _legSprite;
	//Stun events
    public event NotifyHandler StunBegin;
	public event NotifyHandler StunEnd;

	//Accessor
    public bool IsStunned { get { return _isStunned; } }
    /// <summary>
    /// Reports true while the actor is stunned, or frozen when a health component is present.
    /// </summary>
    public bool IsStunnedOrFrozen
    {
        get
        {
            if (Health != null)
            {
                return _isStunned || Health.IsFrozen;
            }
            else
            {
                return _isStunned;
            }
        }
    }

	#region Unity Methods
    private void Start()
    {
        _messenger = GetComponent<RNRMessenger>();

		//Register events
		Health.FreezeApplied += FreezeActor;
		Health.FreezeRemoved += UnFreezeActor;
		Health.Killed += EnableObject;
		Health.DamageTaken += EndStunOnDamage;
        if ( StunIcon != null )
        {
            StunIcon.SetActive( false );
        }

        if ( StunParticle != null )
        {
            StunParticle = null;
        }
        _isStunned = false;
		//Use visual center from one of 3 objs.
		if (Motor != null) 
		{
			_centerPoint = Motor.VisualCenter;
		} 
		else 
		{
			RNRActor actor = GetComponent<RNRActor>();
			if (actor != null) 
			{
				_centerPoint = actor.VisualCenter;
			} 
			else 
			{
				RNRLayerElement layerElement = GetComponent<RNRLayerElement>();
				if (layerElement != null) 
				{
					_centerPoint = layerElement.SortPoint;
				}
			}
		}

        RNR_Rack_Leg_Anim_Controller legController = GetComponentInChildren<RNR_Rack_Leg_Anim_Controller>();
        if ( legController != null )
        {
            _legSprite = legController.LegSprite.spanim;
        }
    }

	#region Stun
    public void StunActor()
    {
        // A negative StunDuration turns stunning off, and an actor that is already frozen is not
        // stunned on top of the freeze.
        if ( Health.IsFrozen || StunDuration < 0 )
        {
            return;
        }
        // A player is not stunned mid-jump, at zero health, during a jump-down trigger jump, or
        // while in a hole, teleporting or dying.
        if ( tag.Equals("Player") )
        {
            if ( AnimController.CurrentState.Name.Contains( "Jump" ) || GlobalData.Player.Health <= 0 )
            {
                return;
            }
            if (RNRJumpDownTrigger.ActiveTrigger != null && RNRJumpDownTrigger.ActiveTrigger.IsJumping)
            {
                return;
            }
            if (GlobalData.Player.IsInHole || GlobalData.Player.IsTeleporting || GlobalData.Player.IsDying)
            {
                return;
            }
        }  
        // Resetting the timer means a second stun during a stun lasts a full StunDuration from
        // this call.
        _stunTimer = 0;
        //Freeze visuals and AI
        if ( StunIcon != null )
        {
            StunIcon.SetActive( true );
        }
        if (StunParticle != null)
        {
            var effect = (GameObject)Instantiate( StunParticle, _centerPoint.position + ParticleOffset, Quaternion.identity );
            // The coroutine is started by name, so it can only be stopped by that same name
            // string.
            StartCoroutine( "FlashLightningHit", effect );
            StunParticle = null;
        }
        DisableObject();
        _isStunned = true;
        OnStunBegin();
    }

    public void StunAfterDelay( float aDelay )
    {
        StartCoroutine( "StunAfterSeconds", aDelay );
    }

	private IEnumerator FlashLightningHit(GameObject aParticle)
	{
		//Get faders and immediately flash
		RNRSpriteFader[] faders =  aParticle.GetComponentsInChildren<RNRSpriteFader>(true);
		// The first fader's FadeLength sets the timing for all the faders.
		float fadeLength = faders[0].FadeLength;
        for ( int i = 0; i < faders.Length; i++ )
        {
            var fader = faders[i];
            fader.BroadcastMessage( "SetAlpha", 1f, SendMessageOptions.DontRequireReceiver );
            fader.BroadcastMessage( "FadeSpriteOut", SendMessageOptions.DontRequireReceiver );
        }
		// Waits three quarters of the fade, for example 0.3 seconds when FadeLength is 0.4. It
		// then restarts every fader at full alpha for a second flash, and destroys the particle
		// 0.1 seconds after one more fade length.
		yield return new WaitForSeconds(fadeLength / 2f * 1.5f);
        for ( int i = 0; i < faders.Length; i++ )
        {
            var fader = faders[i];
            fader.BroadcastMessage( "SetAlpha", 1f, SendMessageOptions.DontRequireReceiver );
            fader.BroadcastMessage( "FadeSpriteOut", SendMessageOptions.DontRequireReceiver );
        }
		Destroy(aParticle, fadeLength + 0.1f);
    }

    IEnumerator StunAfterSeconds( float aSeconds )
    {
        yield return new WaitForSeconds( aSeconds );
        StunActor();
    }

	private void Update()
	{
        // Every frame, the sprite and leg animations are switched off again while the actor is
        // stunned or frozen. Anything that re-enables them during that time is undone on the next
        // frame.
        if ( SpriteAnim != null && SpriteAnim.enabled )
		{
			if(_isStunned || (Health != null && Health.IsFrozen))
			{
				SpriteAnim.enabled = false;
			}
		}
        if ( _legSprite != null && _legSprite.enabled )
        {
            if ( _isStunned || (Health != null && Health.IsFrozen) )
            {
                _legSprite.enabled = false;
            }
        }
        if ( !_isStunned )
		{
			return;
		}
		// The check runs before the timer grows, so the stun ends on the frame after the timer
		// first passes StunDuration.
		if(_stunTimer > StunDuration)
		{
			EndStun();
		}
        //Timer for how long to be stunned, but don't increment if
        //animator is playing a timeline
        else if ( !AnimatorTimeline.isPlaying )
        {
            _stunTimer += Time.deltaTime;
        }
	}

	private void EndStunOnDamage(RNRDamageInfo aDamageInfo)
	{
		if(!_isStunned)
		{
			return;
		}
		EndStun();
	}

	public void EndStun()
    {
        if ( StunIcon != null )
        {
            StunIcon.SetActive( false );
        }

        //Re-enable visuals and AI
        if ( !Health.IsFrozen )
        {
            EnableObject();
        }
		_isStunned = false;
        OnStunEnd();
	}
	#endregion

	#region Freeze
	private void FreezeActor()
	{
        // Freezing does not change _isStunned or the stun timer, so a running stun keeps counting
        // alongside the freeze.
        DisableObject();
        OnStunBegin();
	}

	private void UnFreezeActor()
	{
        // Re-enables the components and raises StunEnd first, then spawns the end particle at the
        // center point using the prefab's own rotation.
        EnableObject();
        OnStunEnd();
        if ( FreezeEndParticle != null )
        {
            Instantiate( FreezeEndParticle, _centerPoint.position + ParticleOffset, FreezeEndParticle.transform.rotation );
        }
	}
	#endregion

	#region Bullet Hell
	//Disables object visuals and animation
	//Action particularly for when Freeze mode is activated
	//since the object should temporarily be killable
	public void DisableObject()
	{
        if ( AnimController != null )
        {
            AnimController.enabled = false;
        }
        if ( SpriteAnim != null )
        {
            SpriteAnim.enabled = false;
        }
        if ( AIHandler != null )
        {
            AIHandler.enabled = false;
        }
        if ( Motor != null )
        {
            Motor.enabled = false;
        }
        if ( SquashStretch != null )
        {
            SquashStretch.enabled = false;
        }
        if ( _legSprite != null )
        {
            _legSprite.enabled = false;
        }
		//Pause bullet hell script if applicable
		//if object has a bullethell launcher, get it and pause, 
		//adding it to a list to be resumed later
		if(tag == "Enemy" || tag == "Boss")
		{
			RNRBulletHellLauncher[] launchers = GetComponentsInChildren<RNRBulletHellLauncher>();
			foreach(RNRBulletHellLauncher launcher in launchers)
			{
				if(launcher.IsFiring)
				{
					launcher.PauseLaunch();
					_activeLaunchers.Add(launcher);
				}
			}
		}
	}

	public void EnableObject()
	{
		if(AnimController != null)
		{
			AnimController.enabled = true;
		}
        if ( SpriteAnim != null )
        {
            SpriteAnim.enabled = true;
        }
        if ( AIHandler != null )
        {
            AIHandler.enabled = true;
        }
        if ( Motor != null )
        {
            Motor.enabled = true;
        }
        if ( SquashStretch != null )
        {
            SquashStretch.enabled = true;
        }
        if ( _legSprite != null )
        {
            _legSprite.enabled = true;
        }
		//Resume the launchers if any are cached
		if(_activeLaunchers.Count > 0)
		{
			for(int i = 0; i < _activeLaunchers.Count; i++)
			{
				_activeLaunchers[i].ResumeLaunch();
			}
			_activeLaunchers.Clear();
		}
	}
    #endregion

    #region Event Broadcasting
    //Sending notify events
    public void OnStunBegin()
    {
        if (StunBegin != null)
        {
            StunBegin();
        }
    }

    public void OnStunEnd()
    {
        if (StunEnd != null)
        {
            StunEnd();
        }
    }
	#endregion

	#endregion

	#region Public Methods
	//Advances the stun timer faster, ending the stun early once the duration is reached
	public void StunWiggle(float aWiggleSpeed)
	{
		// Called each frame with aWiggleSpeed 2, this adds 2 × deltaTime on top of the 1 ×
		// deltaTime that Update adds. A 5-second stun then ends after about 1.7 seconds, unless a
		// timeline is playing.
		if(!_isStunned)
		{
			return;
		}
		_stunTimer += Time.deltaTime * aWiggleSpeed;
		if(_stunTimer > StunDuration)
		{
			EndStun();
		}
	}
	#endregion
}
