using UnityEngine;

/// <summary>
/// Runs a self-destruct countdown, started by taking damage or by the player's visual center coming
/// within SelfDestructDistance of Center. Once started it plays a squash-and-stretch clip and
/// counts time on each physics step. Past SelfDestructLength it turns off item and soul drops,
/// kills the object, triggers the explosion and disables itself.
/// </summary>
public class RNR_MON_Wil_O_Wisp_Anim_Controller : MonoBehaviour 
{
	public RNRHealthComponent Health;
	public RNRExplosive Explosive;
	public Transform Center;
	public RNRDropInventory DropInventory;
	public RNRSquashStretchAnimator SquashStretch;
	public RNRSpriteEffects SpriteEffects;
	public float SelfDestructDistance = 2f;

	public string SelfDestructSquashStretchAnim = string.Empty;
	public float SelfDestructLength = 2f;
	
	private float _selfDestructTimer = 0f;
	private bool _isSelfDestructing = false;
	
	private void Start()
	{
		Health.DamageTaken += BeginSelfDestructSequence;
		_isSelfDestructing = false;
	}
	
	private void FixedUpdate()
	{
		if(_isSelfDestructing)
		{
			if(_selfDestructTimer > SelfDestructLength)
			{
				// Drops are switched off before KillObject so the self-destruct leaves no items or
				// souls.
				DropInventory.IsDropItem = false;
				DropInventory.IsDropSouls = false;
				Health.KillObject();
				Explosive.TriggerExplosion();
				
				// Disabling stops FixedUpdate, so the kill and explosion happen once.
				this.enabled = false;
			}
			
			// Inside FixedUpdate, Time.deltaTime gives the fixed step, so the countdown follows
			// physics time.
			_selfDestructTimer += Time.deltaTime;
		}
		else
		{
			float distToPlayer = Vector2.Distance(GlobalData.Player.VisualCenter.position, Center.position);
			if(distToPlayer < SelfDestructDistance)
			{
				BeginSelfDestructSequence(null);
			}
		}
	}
	
	private void BeginSelfDestructSequence(RNRDamageInfo aDamageInfo)
	{
		// Later hits or proximity checks do not restart the clip or reset the timer.
		if(_isSelfDestructing)
			return;
		
		SquashStretch.PlaySquashStretch(SelfDestructSquashStretchAnim);
		_isSelfDestructing = true;
		_selfDestructTimer = 0f;
	}
}
