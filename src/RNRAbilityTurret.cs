/*
 * Drives a turret that waits, then repeatedly picks the nearest valid enemy and attacks it until
 * it destroys itself. LateUpdate runs a timer-based cycle: a begin delay, then alternating idle
 * and shooting phases. GetClosestTarget chooses each target, and FireTurret and EndShot mark the
 * start and end of a shot. Subclasses override FireTurret to produce the actual attack and must
 * call the base version so the shooting state, timer and shot count advance.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRAbilityTurret : MonoBehaviour 
{
	public Transform BulletOrigin;
	public float MaxLifeTime = 20.0f;
	public float ShotInterval = 2.0f;
	public float ShotLength = 1.0f;
	public float MaxShotDistance = 3.0f;
	public int MaxShots = 7;
	public LayerMask ObstructionMask;		
	public RNRSquashStretchAnimator ShootStretchAnimator;	
	public string ShootSquashStretch = string.Empty;
	public float BeginDelay = 1.5f;
	public AudioClip ShootSound;	
	
	private float _timer = 0.0f;
	private bool _isShooting = false;
	private RNRSoundFX _soundFX;
	private int _shotsFired = 0;
	private bool _isActive = false;
	
	protected virtual void Start()
	{
		_soundFX = GetComponent<RNRSoundFX>();		
		RNRHealthComponent healthComponent = GetComponent<RNRHealthComponent>();
		
		if(healthComponent != null)
		{
			// Stops this component's coroutines when the health component raises Killed.
			healthComponent.Killed += StopAllCoroutines;
		}		
	}
	
	protected void LateUpdate () 
	{
		// One shot cycle lasts ShotLength plus at least ShotInterval, so with the defaults of 1
		// and 2 a shot can start at most every 3 seconds.
		if(_isActive && !AnimatorTimeline.isPlaying && RNRGameManager.IsAllowInput) 
		{
			if(!_isShooting)
			{
				if(_timer >= ShotInterval)
				{														
					// With no target in range the timer keeps growing, so the search repeats every
					// frame until one appears.
					RNRActor target = GetClosestTarget(BulletOrigin.position, null);
					
					if(target != null)
					{
						FireTurret(target);
					}
				}
			}
			else
			{
				if(_timer >= ShotLength)
				{
					_timer = 0.0f;
					_isShooting = false;
					EndShot();
				}
			}
		}
		else if(_timer > BeginDelay)
		{
			// This branch is also reached while active but held by the timeline or input gate; the
			// timer then just resets to zero each time it passes BeginDelay.
			_isActive = true;
			_timer = 0.0f;
		}
		
		_timer += Time.deltaTime;			
	}
	
	protected RNRActor GetClosestTarget(Vector3 aStartPosition, List<RNRActor> aIgnoreTargets)
	{
		RNRActor closestTarget = null;
		float closestDist = Mathf.Infinity;
		
		for(int i = 0; i < RNRActor.Actors.Count; i++)
		{
			RNRActor actor = RNRActor.Actors[i];
			
			if(actor.CompareTag("Player"))
			{
				continue;
			}
			
			if(!actor.gameObject.activeSelf || !actor.IsTargetable)
			{
				continue;
			}
			
			if(aIgnoreTargets != null && aIgnoreTargets.Contains(actor))
			{
				continue;
			}
			
			// Only the exact RNRBossActivateBehavior type is skipped, not subclasses of it.
			if(actor.CompareTag("Boss") && actor.CurrentBehavior != null && actor.CurrentBehavior.GetType() == typeof(RNRBossActivateBehavior))
			{
				continue;
			}
			
			// Distance is measured in the XY plane, since Vector2 drops z.
			float dist = Vector2.Distance(aStartPosition, actor.TargetPoint.position);
			
			if(dist < MaxShotDistance)
			{
				if(dist < closestDist)
				{
					// The linecast runs only for candidates nearer than the current best, and any
					// hit on ObstructionMask disqualifies the actor.
					if(Physics.Linecast(aStartPosition, actor.TargetPoint.position, ObstructionMask.value) == false) 
					{					
						closestTarget = actor;
						closestDist = dist;
					}
				}
			}
		}
		
		return closestTarget;		
	}
	
	protected virtual void FireTurret(RNRActor aPrimaryTarget)
	{
		_isShooting = true;
		_timer = 0.0f;
		_shotsFired++;
		
		if(ShootSquashStretch != string.Empty && ShootStretchAnimator)
		{
			ShootStretchAnimator.PlaySquashStretch(ShootSquashStretch, true);
		}
		
		if(ShootSound != null)
		{
			_soundFX.PlaySFX(ShootSound);
		}
	}
	
	protected virtual void EndShot()
	{				
		// With MaxShots at 7 the object is killed at the end of the seventh shot; this needs an
		// RNRHealthComponent on the same object.
		if(_shotsFired >= MaxShots)
		{
			GetComponent<RNRHealthComponent>().KillObject();
		}
	}
}
