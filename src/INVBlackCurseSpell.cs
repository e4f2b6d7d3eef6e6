/*
 * Spell that spawns a controllable demon at the player and turns the camera to it. The demon is
 * kept alive while the slot B button is held and mana covers the per-update cost. Releasing it
 * returns the camera to the player.
 */
using UnityEngine;

[System.Serializable]
public class INVBlackCurseSpell : INVSpell 
{
	public float MaxControlDistance = 8f;
	
	public string ExitAnimation = string.Empty;
	
	public float DamageShakeIntensity = 1f;
	
	public float DamageIntervalNormal = 0.5f;
	public float DamageIntervalUpgraded = 0.25f;
	
	private RNRBlackCurseDemon _demon;
	
	public INVBlackCurseSpell()
	{
		SpellBegin += SpawnTornado;
		SpellUpdate += DetermineEnd;
		SpellEnd += DestroyTornado;
	}
	
	private void SpawnTornado()
	{
		GameObject obj = (GameObject) GameObject.Instantiate(UsePrefab, GlobalData.Player.VisualCenter.position, Quaternion.identity);
		
		_demon = obj.GetComponent<RNRBlackCurseDemon>();
		_demon.Initialize();
		
		RNRContactDamage contactDamage = _demon.GetComponent<RNRContactDamage>();
		contactDamage.DamageApplied += ShakeCamera;
		// With the defaults a tattoo halves the contact interval from 0.5 to 0.25, so damage lands
		// twice as often.
		contactDamage.DamageInterval = GlobalData.Player.HasTattoo ? DamageIntervalUpgraded : DamageIntervalNormal;
		
		GlobalData.GameCamera.SetTarget(obj.transform);
	}
	
	private void DetermineEnd()
	{
		// Ending here and again from SpellEnd is harmless, because DestroyTornado clears _demon
		// and returns early once it is null.
		if (!RNRInputHandler.GetSlotBButton() || GlobalData.Player.Mana < UpdateManaCost)
		{
			DestroyTornado();
		}
		else
		{
			_demon.UpdateControlInteraction();
		}
	}
	
	private void DestroyTornado()
	{
		if (_demon == null)
		{
			return;
		}
		
		// Unsubscribing first stops the demon's damage events from calling back into this spell
		// after the cast.
		_demon.GetComponent<RNRContactDamage>().DamageApplied -= ShakeCamera;
		
		_demon.ReleaseDemon();
		_demon = null;
		
		GlobalData.GameCamera.FollowPlayer();
	}
	
	private void ShakeCamera()
	{
		GlobalData.GameCamera.Shake(DamageShakeIntensity);
	}
}
