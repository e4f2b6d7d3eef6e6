/*
 * Keeps the shield on the player's visual centre while the interact button is held and the player
 * has mana, and destroys it otherwise. Damaging contacts drain mana instead, at most once per
 * InvincibilityDelay, and play a squash-and-stretch and a colour flash.
 */
using UnityEngine;
public class RNRShield : MonoBehaviour
{
	public string HitSquashStretch = string.Empty;
	public Color HitMultiply = Color.white;
	public Color HitScreen = Color.black;
	public float ManaDrainInterval = 0.5f;
	public float InvincibilityDelay = 0.25f;
	private float _manaDrainTimer;
	private float _lastManaDrainTime = -1000f;
	private RNRSquashStretchAnimator _squashStretch;
	private RNRSpriteEffects _spriteEffects;
	
	void Awake()
	{
		_squashStretch = GetComponent<RNRSquashStretchAnimator>();
		_spriteEffects = GetComponent<RNRSpriteEffects>();
	}
	
	void Update()
	{
		RNRPlayer player = GlobalData.Player;
		if(player.Mana==0 || !RNRInputHandler.GetInteractButton())
		{
			Destroy(gameObject);
		}
		else
		{
			transform.position = GlobalData.Player.VisualCenter.position;
		}
	}
	
	void OnCollisionEnter(Collision aOther)
	{
		RNRContactDamage aContactDamage = aOther.gameObject.GetComponent<RNRContactDamage>();
		if(aContactDamage != null && aContactDamage.DamageInfo.IsApplyDamage)
		{
			DrainMana(aContactDamage.DamageInfo);
		}
	}
	
	public void DrainMana(RNRDamageInfo aDamageInfo)
	{
		if(!aDamageInfo.IsApplyDamage)
		{
			return;
		}
		
		// The first hit always drains because the start time is negative. After that, a hit 0.1s
		// after the last one is ignored when the delay is 0.25.
		if(_lastManaDrainTime > 0f && Time.time - _lastManaDrainTime < InvincibilityDelay)
		{
			return;
		}
		int manaToDrain = aDamageInfo.StaticDamage;
		if(!GlobalData.Player.Inventory.HasShieldUpgradePrimary)
		{
			// Without the primary upgrade the cost doubles, so StaticDamage 3 costs 6 mana.
			manaToDrain *= 2;
		}
		GlobalData.Player.SpendMana(manaToDrain);
		_lastManaDrainTime = Time.time;
		
		if(HitSquashStretch != string.Empty)
		{
			_squashStretch.PlaySquashStretch(HitSquashStretch, true);
		}
		
		_spriteEffects.FlashColors(HitMultiply, HitScreen);
		
		// When the drain empties the mana, the shield is removed at once rather than waiting for
		// Update.
		if(GlobalData.Player.Mana == 0)
		{
			Destroy(gameObject);
			return;
		}
	}
}
