/*
 * Drives a melee blade swing around an owner actor: a swing is requested with a direction, started
 * at once if the blade object is inactive, or queued and chained when the current swing ends.
 * BeginSwing faces the owner, picks a forward or reverse slash, and places and rotates the blade
 * sprite for the owner's eight-way facing. LateUpdate advances a timer that applies damage once
 * after DamageDelay and ends the swing after SwingLength. ApplyDamage hits colliders inside a
 * sphere around the visual center and within the swing arc, restores player mana per qualifying
 * enemy, and knocks back bombs, demonballs and boomerangs. Activating and deactivating the
 * GameObject marks whether a swing is running.
 */
using UnityEngine;

public class RNRBlackBlade : MonoBehaviour 
{
	public event EventsDelegatesAndEnums.NotifyHandler SwingComplete;
	
	public RNRContactDamage ContactDamage;
	public exSprite         Sprite;
	public bool             IsStealMana;
	/// <summary>
	/// Full width of the hit arc in degrees, centred on the swing direction; 135 accepts colliders
	/// within 67.5 degrees either side.
	/// </summary>
	public float            SwingAngle         = 135.0f;
	public float            BladeLength        = 1.0f;
	/// <summary>
	/// Seconds into a swing before ApplyDamage runs; it runs at most once per swing.
	/// </summary>
	public float            DamageDelay        = .25f;
	/// <summary>
	/// A new swing starting within this many seconds of the previous one ending, after a forward
	/// swing, plays the reverse slash.
	/// </summary>
	public float            ReverseSwingTime   = 0.25f;
	public float            ObjectKnockForce   = 5.0f;
	public float            SwingLength        = 1.0f; 
	public LayerMask        ContactLayers;
	
	private bool      _isInitialized;
	private bool      _isForwardSwing         = true;
	private Vector3   _desiredSwingDirection  = Vector3.zero;
	private Vector3   _currentSwingDirection  = Vector3.zero;
	/// <summary>
	/// Starts far in the past so the first swing is never close enough to the last one to count as
	/// a reverse swing.
	/// </summary>
	private float     _lastSwingTime          = -1000.0f;
	private int       _regenPerHit            = 1;
	private float     _swingTimer;
	private bool      _damageCalculated;
	private bool      _isDamageBuffed;
	
	public RNRActor   Owner;
	public bool       IsLongBlade;
	public bool       IsPlayerBlade           = true;
	public float      OwnerKnockbackForce     = 1.0f;
	
	/// <summary>
	/// Local blade positions per eight-way facing, read by SetBladePosition.
	/// </summary>
	public Vector2    NorthOffset             = Vector2.zero;
	public Vector2    NorthEastOffset         = Vector2.zero;
	public Vector2    EastOffset              = Vector2.zero;
	public Vector2    SouthEastOffset         = Vector2.zero;
	public Vector2    SouthOffset             = Vector2.zero;
	public Vector2    SouthWestOffset         = Vector2.zero;
	public Vector2    WestOffset              = Vector2.zero;
	public Vector2    NorthWestOffset         = Vector2.zero; 
	public string     ForwardSwingAnim        = "Slash 1";
	public string     BackwardSwingAnim       = "Slash 2"; 
	public string     SouthAnimShortForward   = string.Empty;
	public string     SouthAnimShortReverse   = string.Empty;
	public string     SouthAnimLongForward    = string.Empty;
	public string     SouthAnimLongReverse    = string.Empty;
	public string     WestAnimShortForward    = string.Empty;
	public string     WestAnimShortReverse    = string.Empty;
	public string     WestAnimLongForward     = string.Empty;
	public string     WestAnimLongReverse     = string.Empty;
	public float      RotationNorth           = 180.0f;
	public float      RotationNorthWest       = 225.0f;
	public float      RotationNorthEast       = 125.0f;
	public float      RotationSouthWest       = 315.0f;
	public float      RotationSouthEast       = 45.0f;
	public float      BladeZOffset            = 0.25f;
	public float      BladeZOffsetNorth       = 0.01f;
	public float      BladeZOffsetSouth       = 0.01f;
	
	/// <summary>
	/// Angles in degrees added to the swing direction's angle to turn the hit arc's centre for each
	/// facing, read by GetDamageOffset.
	/// </summary>
	public float      DamageOffsetNorth;
	public float      DamageOffsetNorthEast;
	public float      DamageOffsetEast;
	public float      DamageOffsetSouthEast;
	public float      DamageOffsetSouth;
	public float      DamageOffsetSouthWest;
	public float      DamageOffsetWest;
	public float      DamageOffsetNorthWest; 
	
	private void Start()
	{
		Initialize(); 
	}
	
	/// <summary>
	/// Runs only once; a player blade takes mana regen, length and long-blade state from the
	/// inventory item, upgrades choosing the larger values, and takes the player's actor as Owner.
	/// BeginSwing reads Owner, so any other blade needs Owner assigned before its first swing.
	/// </summary>
	public void Initialize()
	{
		if(_isInitialized) return; 
		
		if(IsPlayerBlade)
		{
			INVBlackBlade invBlade = (INVBlackBlade)GlobalData.Player.Inventory.GetItem("Black Blade"); 
			
			IsStealMana  = true; 
			_regenPerHit = (invBlade.HasPrimaryUpgrade) ? invBlade.ManaRegenBuffed : invBlade.ManaRegenNormal;
			BladeLength  = (invBlade.HasSecondaryUpgrade) ? invBlade.LengthExtended : invBlade.LengthNormal;
			IsLongBlade  = invBlade.HasSecondaryUpgrade;
			
			Owner        = GlobalData.Player.Actor; 
		}
		
		_isInitialized = true; 
	}
	
	/// <summary>
	/// Input is ignored for the player blade while the game manager blocks input.
	/// </summary>
	public void RequestSwing(Vector3 aDirection)
	{
		if(IsPlayerBlade && !RNRGameManager.IsAllowInput) return; 

		_desiredSwingDirection = aDirection;
			
		// An active blade is mid-swing, so the direction only stays queued for EndSwing to chain
		// into the next swing.
		if(!gameObject.activeSelf)
			BeginSwing();
	}
	
	/// <summary>
	/// Does nothing for a dead owner, so a queued direction then stays unconsumed.
	/// </summary>
	private void BeginSwing()
	{
		if(Owner.HitPoints <= 0) return; 
		
		// Facing is forced first because SetAnimation and SetBladePosition both read
		// Owner.ComplexFacingDirection.
		Owner.ForceSetFacingDirection(_desiredSwingDirection);
		
		gameObject.SetActive(true);
		
		ContactDamage.DamageInfo.Clear(); 
		
		// Alternates only after a forward swing: with ReverseSwingTime 0.25, a forward swing
		// ending at 10.0 and the next starting at 10.1 (0.1 < 0.25) gives a reverse swing; the
		// swing after a reverse one is always forward.
		_isForwardSwing = (_isForwardSwing && Time.time - _lastSwingTime < ReverseSwingTime) ? false : true; 
		
		SetAnimation();
		SetBladePosition(); 
		
		// The request is consumed here, so a later RequestSwing during this swing becomes the next
		// queued one.
		_currentSwingDirection  = _desiredSwingDirection; 
		_desiredSwingDirection  = Vector3.zero;
		
		_swingTimer = 0.0f;
		
		_damageCalculated = false;
		ContactDamage.ClearDamagedObjects();
		
		if(IsPlayerBlade)
		{
			INVBlackBlade invBlade = GlobalData.Player.Inventory.GetItem("Black Blade") as INVBlackBlade;
			_isDamageBuffed = invBlade.EssenceBuffCount > 0; 
			ContactDamage.DamageInfo.StaticDamage = (_isDamageBuffed) ? invBlade.DamageBuffed : invBlade.DamageNormal;  
		}
	}
	
	/// <summary>
	/// Records the end time that BeginSwing uses to choose a reverse swing, then either hides the
	/// blade and ends the player's slot A item, or chains straight into the queued swing;
	/// SwingComplete fires in both cases.
	/// </summary>
	public void EndSwing()
	{
		_lastSwingTime = Time.time;
		
		if(_desiredSwingDirection == Vector3.zero)
		{
			gameObject.SetActive(false);
			
			if(IsPlayerBlade)
				GlobalData.Player.Inventory.EndSlotAItem();
		}
		else BeginSwing(); 
		
		OnSwingComplete(); 
	}
	
	/// <summary>
	/// Drops any queued swing, so ending here always hides the blade.
	/// </summary>
	public void Reset()
	{
		_desiredSwingDirection  = Vector3.zero;
		if(gameObject.activeSelf) EndSwing();
	}

	public void OnSwingComplete()
	{
		if(SwingComplete != null)
			SwingComplete(); 
	}
	
	/// <summary>
	/// Unlike Reset, ends the swing even when the blade is already inactive.
	/// </summary>
	public void InterruptSwing()
	{
		_desiredSwingDirection = Vector3.zero;
		EndSwing();
	}
	
	/// <summary>
	/// When EndSwing chains a new swing, the timer is back at zero, so the damage check below waits
	/// for the new swing's DamageDelay.
	/// </summary>
	private void LateUpdate()
	{
		if(_swingTimer > SwingLength)
		{
			EndSwing(); 
		} 
		
		if(_swingTimer > DamageDelay && !_damageCalculated)
		{
			ApplyDamage();
		}
		
		// Keeps the player facing the swing direction for the whole swing.
		if(IsPlayerBlade)
			GlobalData.Player.SetDesiredFacingDirection(_currentSwingDirection);
		
		_swingTimer += Time.deltaTime;
	}
	
	/// <summary>
	/// Runs once per swing. For a player blade it temporarily adds the player's ability buffs to
	/// the base damage and subtracts them again at the end.
	/// </summary>
	private void ApplyDamage()
	{
		Vector3 pos = (IsPlayerBlade) ? GlobalData.Player.VisualCenter.position : Owner.VisualCenter.position; 
			
		// Hits are gathered in a sphere of radius BladeLength around the owner's visual centre;
		// the arc test below narrows them.
		Collider[] cols = Physics.OverlapSphere(pos, BladeLength, ContactLayers.value); 
		
		int crystalCount = 0; 
		// Ability buffs count only for the player blade; zero otherwise, so the final subtraction
		// changes nothing.
		int playerBuffs = (IsPlayerBlade) ? GlobalData.Player.StatusEffects.AbilityBuffs : 0;  
		
		INVBlackBlade invBlade = GlobalData.Player.Inventory.GetItem("Black Blade") as INVBlackBlade;
		// A player blade's damage is rebuilt here from the base value, replacing what BeginSwing
		// set; another blade keeps its own.
		if(IsPlayerBlade)
			ContactDamage.DamageInfo.StaticDamage = playerBuffs + invBlade.DamageNormal;
		
		// One essence charge is spent per swing when the sphere holds at least one enemy or boss,
		// swapping base damage for buffed damage; at zero charges the shadow status icon is
		// removed.
		if(IsPlayerBlade && invBlade.EssenceBuffCount > 0)
		{
			for(int i = 0; i < cols.Length; i++)
			{
				Collider c = cols[i]; 
				
				if(c.tag == "Enemy" || c.tag == "Boss")
				{
					ContactDamage.DamageInfo.StaticDamage -= invBlade.DamageNormal;
					ContactDamage.DamageInfo.StaticDamage += invBlade.DamageBuffed;
					
					invBlade.EssenceBuffCount--; 
					
					if(invBlade.EssenceBuffCount <= 0)
					{
						GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Shadow"); 
					}
					
					break;
				}
			}
		}
		
		for(int i = 0; i < cols.Length; i++)
		{
			Collider c = cols[i]; 
			
			if(c == null) continue;
			
			// The arc centre is the swing direction's angle plus the current facing's damage
			// offset; a collider is kept only if the signed angle to it is within half of
			// SwingAngle.
			float angle   = UnityHelper.Vector2ToAngle(_currentSwingDirection) + GetDamageOffset(); 
			float sAngle  = RNRHelper.SignedAngleBetweenXYVectors(UnityHelper.AngleToXYVector(angle), 
				c.transform.position-pos); 
		
			if(Mathf.Abs(sAngle) > SwingAngle/2.0f) continue;
			
			RNRPhysicsHandler physics = c.GetComponent<RNRPhysicsHandler>(); 
			
			// Objects flagged for blade knockback set the knockback force used by DamageObject and
			// can push the owner back opposite the swing direction.
			if(physics != null && physics.IsBladeKnockback)
			{
				ContactDamage.DamageInfo.KnockbackForce = physics.KnockbackForce;
				
				if(physics.PlayerKnockback > 0.0f)
				{
					Owner.Physics.ApplyForce(-_currentSwingDirection, physics.PlayerKnockback);
				}
			}
			
			ContactDamage.DamageObject(c.gameObject);
			
			RNRHealthComponent health = c.GetComponent<RNRHealthComponent>(); 
			
			// Mana is counted only for enemies or bosses that can be damaged, aren't shadow immune
			// and have a positive ShadowMultiplier.
			if(IsStealMana && health != null)
			{
				if(health.tag == "Enemy" || health.tag == "Boss")
				{
					if(health.IsShadowImmune == false && health.ShadowMultiplier > 0.0f && health.CanBeDamaged)
						crystalCount++;
				}
			}
			
			RNRTimedExplosive explosive = c.GetComponent<RNRTimedExplosive>(); 
			
			if(explosive != null && explosive.rigidbody != null && explosive.enabled)
			{
				Vector3 dir = c.transform.position - pos; 
				
				// Knock bombs toward the current target when they are no farther from it than the player
				if(GlobalData.Player.TargetHandler.IsTargeting && GlobalData.Player.TargetHandler.CurrentTarget != null)
				{
					Vector3 playerToTarget = GlobalData.Player.TargetHandler.CurrentTarget.TargetPoint.position-pos; 
					Vector3 objToTarget    = GlobalData.Player.TargetHandler.CurrentTarget.TargetPoint.position-c.transform.position; 
					
					if(playerToTarget.magnitude >= objToTarget.magnitude)
					{
						dir = playerToTarget;
					}
				}
				
				explosive.rigidbody.AddForce(dir.normalized * ObjectKnockForce, ForceMode.VelocityChange); 
				RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.BOMB_SWATTER); 
			}
			
			if(c.tag == "Demonball")
			{
				c.transform.rotation = RNRHelper.GetZRotation(c.transform.position - pos);
			}
			
			if(c.tag == "Boomerang")
			{
				c.SendMessage("KnockBackBoomerang", c.transform.position-pos); 
			}
		}
		
		// Each counted hit heals _regenPerHit mana: three qualifying enemies with a regen of 2
		// heal 6.
		if(IsStealMana && crystalCount > 0)
		{
			GlobalData.Player.HealMana(crystalCount * _regenPerHit);
		}
		
		// Marks this swing's damage as done so LateUpdate doesn't call this again until BeginSwing
		// resets it.
		_damageCalculated = true;
		
		ContactDamage.DamageInfo.StaticDamage -= playerBuffs; 
	}
	
	/// <summary>
	/// Returns the angle offset for the owner's facing, or 0 for any direction not listed.
	/// </summary>
	private float GetDamageOffset()
	{
		switch(Owner.ComplexFacingDirection)
		{
		case EventsDelegatesAndEnums.ComplexDirection.East:
			return DamageOffsetEast; 
		case EventsDelegatesAndEnums.ComplexDirection.NorthEast:
			return DamageOffsetNorthEast; 
		case EventsDelegatesAndEnums.ComplexDirection.North:
			return DamageOffsetNorth; 
		case EventsDelegatesAndEnums.ComplexDirection.NorthWest:
			return DamageOffsetNorthWest; 
		case EventsDelegatesAndEnums.ComplexDirection.West:
			return DamageOffsetWest; 
		case EventsDelegatesAndEnums.ComplexDirection.SouthWest:
			return DamageOffsetSouthWest; 
		case EventsDelegatesAndEnums.ComplexDirection.South:
			return DamageOffsetSouth; 
		case EventsDelegatesAndEnums.ComplexDirection.SouthEast:
			return DamageOffsetSouthEast; 
		default:
			return 0.0f; 
		}
	}
	
	private void SetAnimation()
	{
		if(_isForwardSwing)
		{
			Owner.ForceSetAnimationState(ForwardSwingAnim);
		}
		else
		{
			Owner.ForceSetAnimationState(BackwardSwingAnim); 
		}
		
		SetBladeAnimState();
	}
	
	private void SetBladeAnimState()
	{
		// Picks the side animation for West and East and the south animation for every other
		// facing, each in a long or short and forward or reverse form.
		string  state = string.Empty; 
		
		if(Owner.ComplexFacingDirection == EventsDelegatesAndEnums.ComplexDirection.West ||
			Owner.ComplexFacingDirection == EventsDelegatesAndEnums.ComplexDirection.East)
		{
			// West and East share the side animation, mirrored for East
			if(_isForwardSwing)
			{
				state = (IsLongBlade) ? WestAnimLongForward : WestAnimShortForward; 
			}
			else
			{
				state = (IsLongBlade) ? WestAnimLongReverse : WestAnimShortReverse;
			}
		}
		else
		{
			// All other directions share the south animation
			if(_isForwardSwing)
			{
				state = (IsLongBlade) ? SouthAnimLongForward : SouthAnimShortForward; 
			}
			else
			{
				state = (IsLongBlade) ? SouthAnimLongReverse : SouthAnimShortReverse;
			}
		}
		
		Sprite.spanim.Play(state);
		
		// East-facing directions mirror the sprite horizontally by flipping x scale to -1.
		Vector2 scale = (Owner.ComplexFacingDirection == EventsDelegatesAndEnums.ComplexDirection.East || 
			Owner.ComplexFacingDirection == EventsDelegatesAndEnums.ComplexDirection.SouthEast || 
			Owner.ComplexFacingDirection == EventsDelegatesAndEnums.ComplexDirection.NorthEast) ? new Vector2(-1.0f, 1.0f) : Vector2.one;
		
		Sprite.scale = scale; 
		
		float rot = 0.0f; 
		
		// Only North and the four diagonals get a rotation; East, West and South keep 0 degrees.
		switch(Owner.ComplexFacingDirection)
		{
		case EventsDelegatesAndEnums.ComplexDirection.SouthWest:
			rot = RotationSouthWest; 
			break; 
		case EventsDelegatesAndEnums.ComplexDirection.SouthEast:
			rot = RotationSouthEast; 
			break; 
		case EventsDelegatesAndEnums.ComplexDirection.NorthWest:
			rot = RotationNorthWest;
			break;
		case EventsDelegatesAndEnums.ComplexDirection.NorthEast:
			rot = RotationNorthEast; 
			break;
		case EventsDelegatesAndEnums.ComplexDirection.North:
			rot = RotationNorth; 
			break; 
		}
		
		transform.rotation = RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(rot));
	}
	
	/// <summary>
	/// North-half and side facings use BladeZOffsetNorth, south-half facings use BladeZOffsetSouth;
	/// an unlisted direction leaves the blade at the local origin.
	/// </summary>
	private void SetBladePosition()
	{
		Vector3 pos = Vector3.zero; 
		
		switch(Owner.ComplexFacingDirection)
		{
		case EventsDelegatesAndEnums.ComplexDirection.East:
			pos = new Vector3(EastOffset.x, EastOffset.y, BladeZOffsetNorth); 
			break; 
		case EventsDelegatesAndEnums.ComplexDirection.NorthEast:
			pos = new Vector3(NorthEastOffset.x, NorthEastOffset.y, BladeZOffsetNorth);
			break;
		case EventsDelegatesAndEnums.ComplexDirection.North:
			pos = new Vector3(NorthOffset.x, NorthOffset.y, BladeZOffsetNorth);
			break; 
		case EventsDelegatesAndEnums.ComplexDirection.NorthWest:
			pos = new Vector3(NorthWestOffset.x, NorthWestOffset.y, BladeZOffsetNorth);
			break;
		case EventsDelegatesAndEnums.ComplexDirection.West:
			pos = new Vector3(WestOffset.x, WestOffset.y, BladeZOffsetNorth);
			break;
		case EventsDelegatesAndEnums.ComplexDirection.SouthWest:
			pos = new Vector3(SouthWestOffset.x, SouthWestOffset.y, BladeZOffsetSouth); 
			break;
		case EventsDelegatesAndEnums.ComplexDirection.South:
			pos = new Vector3(SouthOffset.x, SouthOffset.y, BladeZOffsetSouth); 
			break; 
		case EventsDelegatesAndEnums.ComplexDirection.SouthEast:
			pos = new Vector3(SouthEastOffset.x, SouthEastOffset.y, BladeZOffsetSouth);
			break;
		}
		
		transform.localPosition = pos; 
	}
	
	/// <summary>
	/// Draws the damage sphere around the player's visual centre in the scene view.
	/// </summary>
	private void OnDrawGizmos()
	{
		if(GlobalData.Player != null)
			Gizmos.DrawWireSphere(GlobalData.Player.VisualCenter.position, BladeLength); 
	}
}
