/*
 * Moves a bullet each frame toward a target point, along a set direction, or along its own right
 * axis, with speed shaped by a curve over its lifetime and optional turning toward a follow
 * target. Every instance is kept in the static Projectiles list from Awake until OnDestroy. On
 * contact the bullet reflects, turns into a player bullet when it hits a shield while the player
 * has the secondary shield upgrade, or runs the death sequence, which plays effects, stops
 * movement and collision, and destroys the object once its clip and particles have had time to
 * finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNRProjectile : MonoBehaviour
{
	public static List<RNRProjectile> Projectiles = new List<RNRProjectile>();
	public exSprite Sprite;
	public ParticleSystem ParticleEffect;
	public float MoveSpeed = 5f;
	public Vector3 MoveDirection = Vector3.zero;
	public string DeathAnim = string.Empty;
	public AnimationCurve SpeedMod = new AnimationCurve(new Keyframe(0,1), new Keyframe(1,1));
	private float _speedMod = 1f;
	public float MaxLifeTime = 10f;
	private float _lifeTimer;
	public bool IsBounce;
	public string BounceSquashStretch = string.Empty;
	public bool IsStopOnDeath = true;
	public bool IsTrackPlayer;
	public Transform FollowTarget;
	public float RotateSpeed = 5f;
	public Vector3 MoveTarget = Vector3.zero;
	public float ReachedDistance = 0.1f;
	public bool IsRemoveDeathRotation = true;
	public bool IsManaBullet;
	public int ManaHealAmount = 1;
	private RNRExplosive _explosive;
	private RNRSoundFX _soundFX;
	public AudioClip SpawnSound;
	public AudioClip HitSound;
	private RNRContactDamage _contactDamage;
	private RNRSquashStretchAnimator _squashStretch;
	public bool IsWobble;
	public bool IsMoving
	{
		get
		{
			// Movement is the component's enabled flag, which Stop and the death sequence clear so
			// Update stops running.
			return enabled;
		}
	}
	/// <summary>
	/// This layer index marks player-owned bullets, and shield reflection moves bullets onto it.
	/// </summary>
	private static int _playerProjectileLayer = 15;
	public bool IsPlayerBullet
	{
		get
		{
			if(_gameObject==null)
			{
				_gameObject = gameObject;
			}
			if(_gameObject==null)
			{
				return false;
			}
			return _gameObject.layer == _playerProjectileLayer;
		}
	}
	private Transform _transform;
	private GameObject _gameObject;
	public Transform RNRTransform
	{
		get
		{
			if(_transform == null)
			{
				_transform = transform;
			}
			return _transform;
		}
	}
	
	public void ApplySpeedMod(float aSpeedMod)
	{
		_speedMod = aSpeedMod;
	}
	
	void Awake()
	{
		Projectiles.Add(this);
		_transform = transform;
		_gameObject = gameObject;
	}
	
	void Start()
	{
		_contactDamage = GetComponent<RNRContactDamage>();
		// Damage-once bullets die on their first hit through DamageApplied. Bouncing bullets are
		// excluded so they keep flying.
		if(_contactDamage != null && _contactDamage.IsDamageOnce && !IsBounce)
		{
			_contactDamage.DamageApplied += PlayDeathAnim;
		}
		
		_explosive = GetComponent<RNRExplosive>();
		_soundFX = GetComponent<RNRSoundFX>();
		_squashStretch = GetComponent<RNRSquashStretchAnimator>();
		
		_lifeTimer = 0f;
		
		if(SpawnSound != null)
		{
			// _soundFX is used without a null check, so a projectile with a SpawnSound needs an
			// RNRSoundFX component.
			_soundFX.PlaySFX(SpawnSound);
		}
		if(IsTrackPlayer && GlobalData.Player != null)
		{
			FollowTarget = GlobalData.Player.VisualCenter;
		}
	}

	void OnDestroy()
	{
		Projectiles.Remove(this);
	}
	
	void PlayDeathAnim()
	{
		PlayDeathAnim(false);
	}
	
	void PlayDeathAnim(bool aIsForceDestroy)
	{
		// A tiny default delay, used when no death clip or particles extend it.
		float totalLifeTime = 0.001f;
		if(HitSound != null && _soundFX != null)
		{
			_soundFX.PlaySFX(HitSound);
		}
		// Without IsStopOnDeath, an ordinary hit only plays the hit sound and the bullet keeps
		// going; lifetime expiry forces the full sequence.
		if(IsStopOnDeath || aIsForceDestroy)
		{
			if(Sprite != null)
			{
				if(IsRemoveDeathRotation)
				{
					Sprite.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
				}
				if(Sprite.spanim != null && DeathAnim != string.Empty)
				{
					Sprite.spanim.Play(DeathAnim);
					totalLifeTime = Sprite.spanim.GetCurrentAnimation().length;
				}
			}
			if(ParticleEffect != null)
			{
				ParticleEffect.Stop(true);
				// Waits out the particle start lifetime plus 0.1s. For example, 0.5s particles and
				// a 0.3s death clip give 0.6s before destruction.
				float particleLifeTime = ParticleEffect.startLifetime + 0.1f;
				if(particleLifeTime > totalLifeTime)
				{
					totalLifeTime = particleLifeTime;
				}
			}
			if(collider!=null)
			{
				collider.enabled = false;
			}
			if(_explosive != null)
			{
				_explosive.TriggerExplosion();
			}
			
			Stop();
			// Removing the rigidbody ends physics motion while the object lingers for its effects.
			Destroy(rigidbody);
			Destroy(gameObject, totalLifeTime);
		}	
	}

	public void Move(Vector3 aDirection)
	{
		_transform.rotation = RNRHelper.GetZRotation(aDirection);
		enabled = true;
	}
	
	public void Stop()
	{
		enabled = false;
	}
	
	protected virtual void Update()
	{
		Vector3 direction = Vector3.zero;
		// Vector3.zero means no target, so a target exactly at the world origin is ignored.
		if(MoveTarget != Vector3.zero)
		{
			Vector3 targetDirection = MoveTarget - _transform.position;
			targetDirection.z = 0f;
			direction = targetDirection.normalized;
			
			// On reaching the target the bullet snaps onto it and dies rather than overshooting.
			if(Vector2.Distance(MoveTarget, _transform.position) < ReachedDistance)
			{
				_transform.position = MoveTarget;
				PlayDeathAnim();
				return;
			}
		}
		else if(MoveDirection != Vector3.zero)
		{
			direction = MoveDirection;
		}
		else
		{
			direction = _transform.right;
		}
		
		// Turning only changes the rotation. The bullet follows the new heading only when it moves
		// along its right axis, not when MoveTarget or MoveDirection is set.
		if(FollowTarget != null)
		{
			_transform.rotation = Quaternion.Lerp(
				_transform.rotation, 
				RNRHelper.GetZRotation(FollowTarget.position - _transform.position), 
				Time.deltaTime * RotateSpeed);
		}
		// Expiry forces the death sequence even without IsStopOnDeath, and the move below still
		// runs this frame. A MaxLifeTime of zero or less disables expiry.
		if(MaxLifeTime > 0f && _lifeTimer > MaxLifeTime)
		{
			PlayDeathAnim(true);
		}
		
		_transform.position += direction.normalized * GetSpeed() * Time.deltaTime;
		_lifeTimer += Time.deltaTime;
	}
	
	private float GetSpeed()
	{
		// For example, MoveSpeed 5 with an external multiplier of 0.5 and a curve value of 1 gives
		// 2.5 units per second.
		return MoveSpeed * _speedMod * SpeedMod.Evaluate(_lifeTimer);
	}	
	
	void OnCollisionEnter(Collision aCollision)
	{
		BounceOrDie(aCollision.collider);
	}
	
	void OnTriggerEnter(Collider aOther)
	{
		BounceOrDie(aOther);
	}
	
	void BounceOrDie(Collider aCollider)
	{
		// Colliders tagged Time Dilator are passed through without bouncing or dying.
		if(aCollider == null || (aCollider != null && aCollider.CompareTag("Time Dilator")))
		{
			return;
		}
		
		if(IsBounce)
		{
			BounceBullet(aCollider);
		}
		else if(aCollider.CompareTag("Shield") && 
			GlobalData.Player != null && 
			GlobalData.Player.Inventory.HasShieldUpgradeSecondary)
		{
			BounceBullet(aCollider);
			// A reflected bullet moves to the player projectile layer and retargets its damage to
			// enemies and bosses.
			gameObject.layer = _playerProjectileLayer;
			if(_contactDamage == null)
			{
				_contactDamage = GetComponent<RNRContactDamage>();
			}
			if(_contactDamage != null)
			{
				_contactDamage.DamageInfo.Targets.Clear();
				_contactDamage.DamageInfo.Targets.Add("Enemy");
				_contactDamage.DamageInfo.Targets.Add("Boss");
			}
		}
		else
		{
			PlayDeathAnim();
			if(IsManaBullet)
			{
				// Mana bullets heal the player and flash green on death. This path reads
				// GlobalData.Player without a null check.
				GlobalData.Player.HealMana(ManaHealAmount);
				GlobalData.Player.FlashColor(new Color(0f, 0.6f, 0f));
			}
		}
	}
	
	private void BounceBullet(Collider aCollider)
	{	
		Ray bounceRay = new Ray(_transform.position, _transform.right);
		RaycastHit hitInfo;
		// The heading is reflected about the surface normal found by a ray of up to 4 units along
		// it.
		aCollider.Raycast(bounceRay, out hitInfo, 4f);
		if(_transform==null)
		{
			_transform = transform;
		}
		_transform.rotation = RNRHelper.GetZRotation(Vector3.Reflect(_transform.right, hitInfo.normal));
		if(BounceSquashStretch!=string.Empty && _squashStretch!=null)
		{
			_squashStretch.PlaySquashStretch(BounceSquashStretch, true);
		}
	}
	
	public void KillProjectile()
	{
		// Matches a non-bouncing hit: the death sequence runs, plus the mana heal for mana
		// bullets.
		PlayDeathAnim();
		if(IsManaBullet)
		{
			GlobalData.Player.HealMana(ManaHealAmount);
			GlobalData.Player.FlashColor(new Color(0f, 0.6f, 0f));
		}
	}
	
	public void SetMoveTarget(Vector3 aTarget)
	{
		MoveTarget = aTarget;
	}
	
	void OnDrawGizmos()
	{
		if(MoveTarget != Vector3.zero)
		{
			Gizmos.DrawSphere(MoveTarget, 0.0125f);
		}
	}
}
