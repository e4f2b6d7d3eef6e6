using UnityEngine;

/// <summary>
/// Keeps a monster hidden and non-colliding while idle. On Teleport In it flips a coin between each
/// state's north and south clips, and that choice carries through Cast In, Cast, Cast Out and
/// Teleport Out. The collider and health bar are turned on at Cast In and off again at Teleport
/// Out. Start hides the sprite and collider so nothing shows before the first teleport.
/// </summary>
public class RNR_MON_Wizard_Anim_Controller : RNRAnimationController 
{
	private bool _isUseFirstAnim = false;
	private RNRHealthComponent _health;
	
	public override void Start()
	{
		base.Start();
		
		_health = GetComponent<RNRHealthComponent>();
		
		RNRAnimationState idleState = GetAnimationState("Idle");
		idleState.Enter += DisableSprite;
		
		RNRAnimationState teleportInState = GetAnimationState("Teleport In");
		teleportInState.Enter += BeginTeleport;
		
		RNRAnimationState castInState = GetAnimationState("Cast In");
		castInState.Enter += PlaySelectedAnimation;
		castInState.Enter += SetColliderState;
		
		RNRAnimationState castState = GetAnimationState("Cast");
		castState.Enter += PlaySelectedAnimation;
		
		RNRAnimationState castOutState = GetAnimationState("Cast Out");
		castOutState.Enter += PlaySelectedAnimation;
		
		RNRAnimationState teleportOutState = GetAnimationState("Teleport Out");
		teleportOutState.Enter += PlaySelectedAnimation;
		teleportOutState.Enter += SetColliderState;
		
		Sprite.enabled = false;
		// Start leaves both the sprite and collider off until Teleport In and Cast In enable them.
		this.collider.enabled = false;
	}
	
	private void SetColliderState(RNRAnimationState aState)
	{
		// Shared by Cast In and Teleport Out; the current state's name decides on or off.
		if(CurrentState.Name == "Cast In")
		{
			this.collider.enabled = true;
			// The health bar is optional, so each toggle checks for null.
			if (_health.HealthBar != null)
				_health.HealthBar.gameObject.SetActive(true);
		}
		else 
		{
			this.collider.enabled = false;
			if (_health.HealthBar != null)
				_health.HealthBar.gameObject.SetActive(false);
		}
	}
	
	private void DisableSprite(RNRAnimationState aState)
	{
		Sprite.enabled = false;
		if (_health.HealthBar != null)
			_health.HealthBar.gameObject.SetActive(false);
	}
	
	private void BeginTeleport(RNRAnimationState aState)
	{
		// Random.value lies between 0 and 1; above 0.5 picks the north clips, so each teleport
		// picks either set about half the time.
		_isUseFirstAnim = Random.value > 0.5f;
		Sprite.enabled = true;
		PlaySelectedAnimation(aState);
	}
	
	private void PlaySelectedAnimation(RNRAnimationState aState)
	{
		// Re-enables the sprite on every entry, in case a state is entered without passing through
		// Teleport In.
		Sprite.enabled = true;
		if(_isUseFirstAnim)
		{
			Sprite.spanim.Play(CurrentState.NorthAnimation);
		}
		else
		{
			Sprite.spanim.Play(CurrentState.SouthAnimation);
		}
	}
	
	protected override void Update() {
		base.Update();
	}
}
