using UnityEngine;

[System.Serializable]
public class INVFireball : INVAbility
{
	/// <summary>
	/// Starts at twice SpawnInterval from setup so the first spawn check after use begins passes at
	/// once.
	/// </summary>
	private float _spawnTimer;
	private float _timeSinceUsed;
	/// <summary>
	/// Counts presses and releases since the last spawn check; above one means the button was
	/// pressed again, so firing continues.
	/// </summary>
	private int _clickCount;
	public bool IsBeingUsed;
	public float SpawnOffset = 35f;
	public float SpawnInterval = 0.5f;
	private Vector3 _desiredFacing = Vector3.zero;
	public AudioClip[] SpawnSounds = new AudioClip[0];
	
	// Constructor
	public INVFireball() : base()
	{
		DamageType = EventsDelegatesAndEnums.DamageType.Fire;
		// Use begins the shot and its end re-enables mana regen; unequipping stops any shot still
		// running.
		ItemBegan += new EventsDelegatesAndEnums.NotifyHandler(BeginFireballUse);
		ItemEnded += new EventsDelegatesAndEnums.NotifyHandler(ResumeManaRegen);
		UnEquipped += new EventsDelegatesAndEnums.NotifyHandler(DisableUse);
	}

	// Disable all stuff that happens when this item is in use
	private void DisableUse()
	{
		IsBeingUsed = false;
		EndFireballUse();
	}

	// Can Item Be Used
	public override bool CanBeUsed()
	{
		return GlobalData.Player.Mana >= ManaCost;
	}

	// Override
	public override void SetupItemValues()
	{
		base.SetupItemValues();
		// Fireball plays its squash on each spawned projectile instead of once when use begins.
		ItemBegan -= new EventsDelegatesAndEnums.NotifyHandler(PlayUseSquashAnim);
		// Primed past SpawnInterval so the first fireball spawns on the first update, e.g. 1.0 >
		// 0.5.
		_spawnTimer = SpawnInterval * 2.0f;
		IsBeingUsed = false;
	}

	// Begin Use
	private void BeginFireballUse()
	{		
		// Skip the intro animation if the shoot loop or its intro is already playing, so repeated
		// clicks don't restart it.
		if(GlobalData.Player.CurrentAnimationState.Name != "Shoot" && GlobalData.Player.CurrentAnimationState.Name != "Shoot In")
		{
			GlobalData.Player.SetAnimationState("Shoot In");
		}
		
		IsBeingUsed = true;
		_clickCount++;
		
		GlobalData.Player.BeginFireballSpawner();
	}

	// Update Until Ended
	public void UpdateFireballUse()
	{		
		// Runs every frame while the item is in use; does nothing once use has ended.
		if(!IsBeingUsed) { return; }
		
		// Stop when dead
		if(GlobalData.Player.HealthComponent.HitPoints <= 0)
		{
			DisableUse();
			return;
		}
		
		// Determine and set facing so the animation doesn't update
		GetDesiredFacing();
		// Facing is refreshed before the spawner is placed, since PlaceSpawner reads
		// _desiredFacing.
		GlobalData.Player.SetDesiredFacingDirection(_desiredFacing);	
		
		// Place Spawner
		PlaceSpawner();
					
		// Increment Clickcount if button is down
		if(RNRInputHandler.GetSlotAButtonDown())
		{
			_clickCount++;
		}
		
		// With SpawnInterval 0.5 a spawn check happens once more than half a second has passed
		// since the last spawn reset the timer.
		if(_spawnTimer > SpawnInterval)
		{
			DetermineProjectileFire();
		}

		
		_spawnTimer += Time.deltaTime;
	}
	
	// Method that determines what we do when we need to spawn the fireball
	private void DetermineProjectileFire()
	{
		// Spawn constantly or if user has to release the button at some point
		if(GlobalData.Player.Inventory.IsSlotAUse || _clickCount > 1)
		{
			SpawnProjectile();
			GlobalData.Player.Actor.PlaySquashStretch(UseSquashAnim);
		}
		else	// Basic one click shot
		{
			EndFireballUse();
		}
		
		// Each spawn check starts a fresh click window.
		_clickCount = 0;
	}

	// Override
	public override void ForceEndItemUse()
	{
		EndFireballUse();
	}

	// End Use
	public void EndFireballUse()
	{		
		IsBeingUsed = false;
		GlobalData.Player.SetAnimationState("Shoot Out");
		GlobalData.Player.EndSpawner();
	}
		
	// Pause mana regeneration	since we're using the fireball
	public void PauseManaRegen()
	{
		GlobalData.Player.IsRegenMana = false;
		PlaceSpawner();
		
		// If more than one interval has passed since the last use ended, prime the timer so the
		// next shot is immediate; quick re-use keeps the cooldown.
		if(Time.time - _timeSinceUsed > SpawnInterval)
		{
			_spawnTimer = SpawnInterval * 2.0f;
		}
		
		if(GlobalData.Player.CurrentAnimationState.Name != "Shoot")
		{
			GlobalData.Player.SetAnimationState("Shoot In");
		}
	}

	// Update for item use
	private void UpdateItemUse()
	{
		PlaceSpawner();
		
		if(RNRInputHandler.GetSlotAButtonUp())
		{
			_clickCount++;
		}
		
		if(_spawnTimer > SpawnInterval)
		{
			SpawnProjectile();
		}		
		_spawnTimer += Time.deltaTime;
	}
	
	// Place Spawner so animation is facing correct direction
	private void PlaceSpawner()
	{
		// The spawner sits SpawnOffset units out from SpawnerOrigin along the aim direction.
		Vector3 spawnerPos = GlobalData.Player.SpawnerOrigin.position + _desiredFacing * SpawnOffset;
		
		// Get Desired Z Offset
		float offset = RNRLayerManager.Instance.LayerElementOffset / 2.0f;		
		// Aiming below the hero puts the spawner half a layer in front of the hero on z, aiming
		// above puts it half a layer behind.
		if(spawnerPos.y < GlobalData.Player.VisualCenter.position.y)
		{
			spawnerPos.z = GlobalData.Player.VisualCenter.position.z - offset;
		}
		else
		{
			spawnerPos.z = GlobalData.Player.VisualCenter.position.z + offset;
		}
		
		GlobalData.Player.SetSpawnerPosition(spawnerPos);
	}
	
	// Resume mana regeneration when use ends
	private void ResumeManaRegen()
	{
		GlobalData.Player.IsRegenMana = true;
		_timeSinceUsed = Time.time;
	}
	
	// Get Desired Facing from user
	private void GetDesiredFacing()
	{
		// Face the current target if there is one
		if(GlobalData.Player.TargetHandler.CurrentTarget != null)
		{
			_desiredFacing = GlobalData.Player.TargetHandler.CurrentTarget.TargetPoint.position - GlobalData.Player.VisualCenter.position;
		}
		else if(RNRInputHandler.GetSlotAButton())
		{
			// Left Analog
			Vector2 inputVect = RNRInputHandler.GetTargetSwapDirection();
			if(inputVect != Vector2.zero)
			{
				_desiredFacing = inputVect;
			}
			// Get Mouse
			else if(RNRInputHandler.IsAnyMouseButtonDown())
			{
				Vector3 mousePos = GlobalData.GameCamera.Camera.ScreenToWorldPoint(Input.mousePosition);
				_desiredFacing = mousePos - GlobalData.Player.VisualCenter.position;
			}
			else if(GlobalData.Player.MoveVector != Vector3.zero)
			{
				_desiredFacing = GlobalData.Player.MoveVector;
			}
			else
			{
				_desiredFacing = RNRHelper.ComplexDirectionToXYVector(GlobalData.Player.ComplexFacingDirection);
			}
		}
		
		// Make sure desired facing is clamped
		_desiredFacing.z = 0;
		_desiredFacing = _desiredFacing.normalized;
	}
		
	// Spawn Projectile
	public void SpawnProjectile()
	{		
		Vector3 offset = _desiredFacing;
		if(offset.y > GlobalData.Player.VisualCenter.position.y)
		{
			offset += Vector3.forward * 0.2f;
		}
		
		GameObject fireball = (GameObject)GameObject.Instantiate(UsePrefab, GlobalData.Player.VisualCenter.position + offset.normalized * SpawnOffset, RNRHelper.GetZRotation(_desiredFacing));
		
		// Get components for upgrades
		fireball.GetComponent<RNRExplosive>().enabled = HasPrimaryUpgrade;
		fireball.GetComponent<RNRContactDamage>().DamageInfo.IsApplyDamage = !HasPrimaryUpgrade;
		fireball.GetComponent<RNRFireballFlecks>().IsProngFireballs = HasSecondaryUpgrade;
		
		// Resetting here restarts the spawn interval from this shot.
		_spawnTimer = 0;
		
		// Play spawn sound
		if(SpawnSounds.Length > 0)
		{
			// Integer Random.Range excludes the max, so every index in the array can be picked.
			AudioClip clip = SpawnSounds[Random.Range(0, SpawnSounds.Length)];
			// Empty slots in the sound array are skipped silently.
			if(clip != null)
			{
				fireball.GetComponent<RNRSoundFX>().PlayChildSFX(clip);
			}
		}	
	}
}
