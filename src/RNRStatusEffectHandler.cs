using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RNRStatusEffectHandler : MonoBehaviour
{	
	#region Temporary Status Effects
	
	//Amount of time a status effect should last
	public float EffectLength = 10.0f;
	
	public int ManaRegenAmount = 1;
	
	//How many times the effect should happen
	public int ManaRegenCount = 10;
	
	//Color the status effect should flash to
	public Color ManaRegenScreen = Color.green;
	
	public int ManaDegenAmount = 1;
	
	//How many times the effect should happen
	public int ManaDegenCount = 10;
	
	//Color the status effect should flash to
	public Color ManaDegenScreen = Color.magenta;
	
	//How much damage the player should take
	public RNRDamageInfo DOTDamage = new RNRDamageInfo();
	
	public int DOTCount = 10;
	
	//Color the status effect should flash to
	public Color DOTScreen = Color.red;
	
	public int AbilityDamageBuff = 1;
	
	public Color AbilityScreen = Color.cyan;
	
	public int AbilityFlashCount = 10;
	
	//How much the player's movespeed should be increased
	public float SpeedBoost = 1.5f;
	
	public Color SpeedBoostScreen = Color.yellow;

	public int SpeedBoostFlashCount = 10;
	
	//Color the status effect should flash to
	public Color InvincibilityScreen = Color.white;
	
	public int InvincibleFlashCount = 10;
	
	public float SlowMod = 0.5f;
	
	public Color SlowScreen = Color.gray;
	
	public int SlowFlashCount = 10;
	
	public Color SoulBonusScreen = Color.blue;
	
	public int SoulFlashCount = 10;
	
	#endregion
	
	#region Prefabs
	
	public GameObject PuddlePrefab;
	
	public bool IsPudddleSpawnRandom;
	
	//How many times the prefab should be spawned
	public int PuddleSpawnCount = 5;
	
	//Over how many seconds the prefab should be spawned
	public float PuddleSpawnLength = 10.0f;
	
	//Where the prefab should be spawned relative to the player
	public float PuddleSpawnOffset = 0.5f;
	
	public GameObject BombPrefab;
	
	public bool IsBombSpawnRandom;
	
	public int BombSpawnCount = 10;
	
	public float BombSpawnLength = 10.0f;
	
	public float BombSpawnOffset = 0.5f;
	
	public GameObject DemonballPrefab;
	
	public bool IsDemonballSpawnRandom;
	
	public int DemonballCount = 10;
	
	public float DemonballSpawnLength = 10.0f;
	
	public float DemonballSpawnOffset = 0.5f;

	public GameObject LCPrefab;
	
	public bool IsLCSpawnRandom;
	
	public int LCCount = 10;
	
	public float LCSpawnLength = 10.0f;
	
	public float LCSpawnOffset = 0.5f;
	
	public GameObject BulletPrefab;
	
	public bool IsBulletSpawnRandom;
	
	public int BulletCount = 10;
	
	public float BulletSpawnLength = 10.0f;
	
	public float BulletSpawnOffset = 0.5f;
	
	public GameObject IceBlockPrefab;
	
	public bool IsIceBlockSpawnRandom;
	
	public int IceBlockCount = 10;
	
	public float IceSpawnLength = 10.0f;
	
	public float IceBlockSpawnOffset = 0.5f;
	
	#endregion

	private float _flashTimer;
	
	private int _flashCount;
	
	private float _flashInterval;
	
	private Color _effectColor = Color.white;
	
	//Since each indiviudal status has a life, we have to track them seperately
	private List<RNRStatusEffect> _activeEffects = new List<RNRStatusEffect>();
	
	public int AbilityBuffs { get { return _abilityBuffs; } }
	
	private RNRPlayer _player;
	
	private RNRSpriteEffects _spriteEffects;
	
	private int _slowCount;
	
	private int _soulBonusCount;
	
	private int _abilityBuffs;
	
	void Start()
	{
		_player = GetComponent<RNRPlayer>();
		_spriteEffects = GetComponent<RNRSpriteEffects>();
		
		_player.HealthComponent.Killed += EndStatusEffects;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Effects, their timers and the flashes all freeze during timeline playback, when input is
		// blocked, or while a panel is open.
		if (AnimatorTimeline.isPlaying || !RNRGameManager.Instance.InputHandler.IsAllowInput || RNRGameManager.Instance.InputHandler.ActivePanels.Count > 0) return;
		
		//Loop to avoid controlling effects through Unity's Invoke functions
		for (int i = _activeEffects.Count - 1; i >= 0; --i)
		{
			RNRStatusEffect stat = _activeEffects[i];
			
			//Remove status when done updating
			if (stat.UpdateEffect()) 
				_activeEffects.Remove(stat);
		}
		
		//Will always take precedence over the player's health effects (this is intentional)
		if (_flashCount > 0)
		{
			// With a count of 10 over a length of 10, the sprite flashes once per second. A new
			// flash replaces the running one instead of stacking.
			if (_flashTimer > _flashInterval)
			{
				_flashCount--;
				
				_flashTimer = 0.0f;
				
				_spriteEffects.FlashColors(Color.white, _effectColor);
			}
			
			_flashTimer += Time.deltaTime;
		}
	}
	
	public void EndStatusEffects()
	{
		// Stopping the coroutines skips their decrement steps, so what the waiting buff, slow and
		// soul bonus routines added is taken back here, and the cleared effects are ended.
		StopAllCoroutines();
		
		if (_abilityBuffs > 0)
			GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Buffed");
		
		if (_slowCount > 0)
			_player.Actor.RemoveSlow();
		
		GlobalData.Player.Inventory.RemoveSoulBonus(2.0f * _soulBonusCount);
		
		_abilityBuffs = 0;
		_slowCount = 0;
		_soulBonusCount = 0;
		
		for (int i = 0; i < _activeEffects.Count; ++i)
			_activeEffects[i].EndEffect();
		
		_activeEffects.Clear();
	}
	
	public void ApplyManaRegen()
	{
		for (int i = 0; i < _activeEffects.Count; ++i)
		{
			RNRStatusEffectManaRegen mRStat =  _activeEffects[i] as RNRStatusEffectManaRegen;
			
			//If we already have this effect, just increase the count
			if (mRStat != null) 
			{
				mRStat.IncreaseCount(ManaRegenCount);
				
				return;
			}
		}
		
		RNRStatusEffectManaRegen rStat = new RNRStatusEffectManaRegen("STATUS_Sparkles", EffectLength, ManaRegenCount, ManaRegenAmount);
		
		_activeEffects.Add(rStat);
	}
	
	public void ApplyManaDrain()
	{
		for (int i = 0; i < _activeEffects.Count; ++i)
		{
			RNRStatusEffectManaDrain mRStat =  _activeEffects[i] as RNRStatusEffectManaDrain;
			
			//If we already have this effect, just increase the count
			if (mRStat != null) 
			{
				mRStat.IncreaseCount(ManaDegenCount);
				
				return;
			}
		}
		
		RNRStatusEffectManaDrain rStat = new RNRStatusEffectManaDrain("STATUS_ManaDrain", EffectLength, ManaDegenCount, ManaDegenAmount);
		
		_activeEffects.Add(rStat);
	}
	
	public void ApplyDOT()
	{
		for (int i = 0; i < _activeEffects.Count; ++i)
		{
			RNRStatusEffectDOT mRStat =  _activeEffects[i] as RNRStatusEffectDOT;
			
			//If we already have this effect, just increase the count
			if (mRStat != null) 
			{
				mRStat.IncreaseCount(DOTCount);
				
				return;
			}
		}
		
		RNRStatusEffectDOT rStat = new RNRStatusEffectDOT("STATUS_Skull", EffectLength, DOTCount, DOTDamage);
		
		_activeEffects.Add(rStat);
	}
	
	public void ApplyAbilityBuff()
	{
		// Each call starts its own timer. The counter in the routine keeps the icon up until the
		// last overlapping buff ends.
		StartCoroutine("AbilityBuffRoutine");
		
		BeginColorFlash(AbilityScreen, AbilityFlashCount);
	}
	
	public void ApplySpeedBoost()
	{
		_player.ApplySpeedBoost(EffectLength, SpeedBoost);
		
		BeginColorFlash(SpeedBoostScreen, SpeedBoostFlashCount);
	}
	
	public void ApplySlow()
	{
		// Slows overlap the same way as buffs: the slow is only removed when the last one ends.
		// Every call still re-applies SlowMod.
		StartCoroutine("SlowRoutine");
		
		BeginColorFlash(SlowScreen, SlowFlashCount);
	}
	
	public void ApplyInvincibility()
	{
		_player.HealthComponent.MakeInvincible(EffectLength);
		
		BeginColorFlash(InvincibilityScreen, InvincibleFlashCount);
	}
	
	public void ApplySoulBonus()
	{
		StartCoroutine("SoulBonusRoutine");
		
		BeginColorFlash(SoulBonusScreen, SoulFlashCount);
	}
	
	public void BeginPuddleSpawn()
	{
		AddObjectSpawnStatus(PuddleSpawnLength, PuddleSpawnCount, PuddlePrefab, 
		                     IsPudddleSpawnRandom, PuddleSpawnOffset, false);
	}
	
	public void BeginBombSpawn()
	{
		AddObjectSpawnStatus(BombSpawnLength, BombSpawnCount, BombPrefab, 
		                     IsBombSpawnRandom, BombSpawnOffset, false);
	}
	
	public void BeginDemonballSpawn()
	{
		AddObjectSpawnStatus(DemonballSpawnLength, DemonballCount, DemonballPrefab, 
		                     IsDemonballSpawnRandom, DemonballSpawnOffset, true);
	}
	
	public void BeginLCSpawn()
	{
		AddObjectSpawnStatus(LCSpawnLength, LCCount, LCPrefab, 
		                     IsLCSpawnRandom, LCSpawnOffset, true);
	}
	
	public void BeginBulletSpawn()
	{
		AddObjectSpawnStatus(BulletSpawnLength, BulletCount, BulletPrefab, 
		                     IsBulletSpawnRandom, BulletSpawnOffset, true);
	}
	
	public void BeginIceSpawn()
	{
		AddObjectSpawnStatus(IceSpawnLength, IceBlockCount, IceBlockPrefab, 
		                     IsIceBlockSpawnRandom, IceBlockSpawnOffset, false);
	}
	
	// Check active statuses for objects we're already spawning
	private void AddObjectSpawnStatus(float aLength, int aCount, GameObject aPrefab, 
		bool aIsRandomDirection, float aSpawnOffset, bool aIsMatchRotation)
	{	
		for (int i = 0; i < _activeEffects.Count; ++i)
		{
			RNRStatusEffectSpawnObject spawnStat =  _activeEffects[i] as RNRStatusEffectSpawnObject;
			
			//If we already have this effect, just increase the count
			if (spawnStat != null && spawnStat.Prefab == aPrefab) 
			{
				spawnStat.IncreaseCount(aCount);
				
				return;
			}
		}
		
		//Otherwise, add a status and give it our values
		RNRStatusEffectSpawnObject rStat = new RNRStatusEffectSpawnObject(
			string.Empty, aLength, aCount, aPrefab, 
			aIsRandomDirection, aSpawnOffset, aIsMatchRotation);
		
		_activeEffects.Add(rStat);
	}
	
	private void BeginColorFlash(Color aColor, int aFlashCount)
	{
		_flashTimer = 0.0f;
		
		_effectColor = aColor;
		
		_flashCount = aFlashCount;
		
		// An aFlashCount of zero makes this a division by zero, which gives an infinite interval,
		// and no flash is shown.
		_flashInterval = EffectLength / aFlashCount;
	}
	
	private IEnumerator AbilityBuffRoutine()
	{
		_abilityBuffs++;
		GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_Buffed");
		
		yield return new WaitForSeconds(EffectLength);
		
		_abilityBuffs--;
		
		if (_abilityBuffs == 0)
			GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Buffed");
	}
	
	private IEnumerator SlowRoutine()
	{
		_slowCount++;
		_player.Actor.ApplySlow(SlowMod);
		
		yield return new WaitForSeconds(EffectLength);
		
		_slowCount--;
		if (_slowCount <= 0)
			_player.Actor.RemoveSlow();
	}
	
	private IEnumerator SoulBonusRoutine()
	{
		_soulBonusCount++;
		// The same 2.0 factor must be used both to apply and to remove the bonus.
		GlobalData.Player.Inventory.ApplySoulBonus(2.0f);
		
		yield return new WaitForSeconds(EffectLength);
		
		_soulBonusCount--;
		
		if (_soulBonusCount <= 0)
			GlobalData.Player.Inventory.RemoveSoulBonus(2.0f);
	}
}
