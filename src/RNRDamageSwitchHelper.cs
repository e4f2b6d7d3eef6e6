/*
 * Disables a destructible switch when KillSwitch is invoked by message. It hides the sprite and
 * collider, spawns an explosion at the offset position, and stops the object being targetable or
 * carrying lightning. Awake caches the sound, targeting and lightning components found up the
 * transform hierarchy, and KillSwitch relies on them.
 */
using UnityEngine;

public class RNRDamageSwitchHelper : MonoBehaviour
{
	public exSprite Sprite;
	public GameObject ExplosionPrefab;
	public Vector3 ExplosionOffset = Vector3.zero;
	public AudioClip DeathSound;
	
	private RNRSoundFX _soundFX;
	private RNRTargetable _targetable;
	private RNRLightningInteractable _lightning;

	private void Awake()
	{
		_soundFX = UnityHelper.GetComponentUpward<RNRSoundFX>(transform);
		_targetable = UnityHelper.GetComponentUpward<RNRTargetable>(transform);
		_lightning = UnityHelper.GetComponentUpward<RNRLightningInteractable>(transform);
	}

	[RNRMessengableAttribute]
	public void KillSwitch()
	{
		Sprite.enabled = false;
		collider.enabled = false;
		
		Instantiate(ExplosionPrefab, transform.position + ExplosionOffset, ExplosionPrefab.transform.rotation);
		// Unlike the sound and lightning components, _targetable has no null check, so Awake must
		// have found a targetable component.
		_targetable.MakeTargetable(false);
	
		if(_soundFX != null && DeathSound != null)
		{
			_soundFX.PlayChildSFX(DeathSound);
		}
		
		if(_lightning != null)
		{
			_lightning.IsAttachable = false;
			_lightning.IsConductor = false;
		}
	}
	
}
