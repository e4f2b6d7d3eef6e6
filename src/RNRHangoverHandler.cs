using UnityEngine;
using System.Collections.Generic;
using EventsDelegatesAndEnums;

#region HANGOVER INFO CLASS
//Structure that holds details for hangovers when
//using the macca token
[System.Serializable]
public class RNRHangoverInfo
{
	//Time that player has invincibility
	public float InvincibilityLength = 60f;
	//Speed boost amount while invincible
	public float SpeedBoost = 1.25f;
	//Time at which invincibility wears off and hangover tier sets in
	//needs to be smaller than invincibility length
	public float TransitionToHangover = 10f;
	//Time before decreasing hangover level
	public float TierDecreaseLength = 600f;
	//Damage multiplier at this hangover tier
	public float DamageMultiplier = 1.1f;
	//Speed slow mult
	public float SpeedMod = 0.9f;
	//How often to spend mana while hungover
	public float ManaDegenInterval = 3f;
}
#endregion

//Class to handle hangover associated with macca tokens
public class RNRHangoverHandler : MonoBehaviour
{
	//Sound when invincible
	public AudioSource AudioSource;
	//References
	private RNRPlayer _player;
	//Number of tiered hangovers
	public List<RNRHangoverInfo> HangoverInfos = new List<RNRHangoverInfo>();
	//Actual current tier
	private int _hangoverLevel = -1;
	//Flag for hangover active
	private bool _isHungOver;
	//Timers
	private float _hangoverTimer;
	/// <summary>
	/// This is carried between sessions through InitializeHangoverLevel, so the tier keeps decaying
	/// across saves.
	/// </summary>
	private float _recoveryTimer;
	private float _manaDegenTimer;

	//Accessors
	public RNRHangoverInfo ActiveInfo
	{
		get
		{
			// Level -1 means no hangover, and then this returns null.
			if (_hangoverLevel >= 0 && _hangoverLevel < HangoverInfos.Count)
			{
                return HangoverInfos[_hangoverLevel];
			}
			return null;
		}
	}
	public int HangoverLevel
	{
		get
		{
			return _hangoverLevel;
		}
	}
	public float RecoveryTimer
	{
		get
		{
			return _recoveryTimer;
		}
	}

	#region Initialization
	void Awake()
	{
		_player = GetComponent<RNRPlayer>();
	}

	//Takes saved level and recovery timer
	public void InitializeHangoverLevel(int aLevel, float aRecoveryTimer)
	{
		_hangoverLevel = aLevel;
		_recoveryTimer = aRecoveryTimer;
		_isHungOver = false;
	}

	//Player activated the hangover token, so start invincibility and hangover timer
	public void ApplyInvincibility()
	{
		//Increment level
		_hangoverLevel++;
		//Cap at max number of levels
		if (_hangoverLevel >= HangoverInfos.Count)
		{
			_hangoverLevel = HangoverInfos.Count - 1;
		}

		//Apply invincible, speed boost and visual wave, and ghosting
		_player.MakeInvincible(ActiveInfo.InvincibilityLength);
		_player.ApplySpeedBoost(ActiveInfo.InvincibilityLength, ActiveInfo.SpeedBoost);
        _player.Motor.RemoveSlow();
		_player.SendMessage("BeginInvincibilityWave");
		_player.BeginGhosting();
		//Prevent damage until run starts
		_player.EnableDamage(ActiveInfo.InvincibilityLength);
		//Increment tracking stat
		GlobalData.Instance.ActiveSaveData.WispDustsUsed++;
		GlobalData.SteamAchievements.IncrementWispDustsUsed();
		if (AudioSource != null)
		{
			AudioSource.Play();
		}
		if (GlobalData.Instance.ActiveSaveData.WispDustsUsed >= 10)
		{
			RNRAchievementHandler.GiveAchievement(RNRAchievement.DEPENDENCY);
		}
		GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_Smiley");

		//Listen for inv over event to start hangover
		_player.HealthComponent.InvincibilityLost += TransitionToHangover;
	}

	//Invincibility wore off, so transition to hangover level
	private void TransitionToHangover()
	{
		//Unregister from event
		_player.HealthComponent.InvincibilityLost -= TransitionToHangover;
		_player.ApplySlow(ActiveInfo.SpeedMod);
        // Every damage type is raised by the same tier multiplier, and all are reset to 1 when the
        // hangover ends.
        _player.HealthComponent.NormalMultiplier = ActiveInfo.DamageMultiplier;
        _player.HealthComponent.ElectricMultiplier = ActiveInfo.DamageMultiplier;
        _player.HealthComponent.FireMultiplier = ActiveInfo.DamageMultiplier;
        _player.HealthComponent.IceMultiplier = ActiveInfo.DamageMultiplier;
        _player.HealthComponent.PoisonMultiplier = ActiveInfo.DamageMultiplier;
        _player.HealthComponent.ShadowMultiplier = ActiveInfo.DamageMultiplier;
		GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Smiley");
		GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_SadFace");
		//Stop sound since inv over
		if (AudioSource != null)
		{
			AudioSource.Stop();
		}

		//Reset timers
		_hangoverTimer = 0f;
		_isHungOver = true;
		_manaDegenTimer = 0f;
	}
	#endregion

	#region Update
	void Update()
	{
		//While playing the sound, set music presence to 0
		if (AudioSource != null && AudioSource.isPlaying)
		{
            AudioSource.volume = RNRSaveDataHandler.GetMusicVolume();
			RNRMusicManager.PresenceRatio = 0f;
        }
		//Inverse if sound is stopped
		else if (RNRShrineMusicHandler.Instance == null)
		{
			RNRMusicManager.PresenceRatio = 1f;
		}
		//If player is invincible, don't change vars anymore
		if (_player != null && _player.IsInvincible)
		{
			// While invincible, both the hangover and recovery timers are frozen.
			return;
		}
		//Check for hangover transition
		if (_isHungOver)
		{
			//Check if hangover should be over
			if (_hangoverTimer >= ActiveInfo.TransitionToHangover)
			{
				//Over so remove debuff stuff
				_isHungOver = false;
                _player.HealthComponent.NormalMultiplier = 1;
                _player.HealthComponent.ElectricMultiplier = 1;
                _player.HealthComponent.FireMultiplier = 1;
                _player.HealthComponent.IceMultiplier = 1;
                _player.HealthComponent.PoisonMultiplier = 1;
                _player.HealthComponent.ShadowMultiplier = 1;
                _player.Motor.RemoveSlow();
				//Reset recovery timer
				_recoveryTimer = 0f;
				GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_SadFace");
			}
			//If in hungover, drain mana
			if (_manaDegenTimer > ActiveInfo.ManaDegenInterval)
			{
				_player.SpendMana(1);
				_manaDegenTimer = 0f;
			}
			//Increment counters
			_hangoverTimer += Time.deltaTime;
			_manaDegenTimer += Time.deltaTime;
		}
		//Check for recovery timer if we aren't hungover
		//This ticks down the current tier when the recovery time is reached
		else
		{
			RNRHangoverInfo info = this.ActiveInfo;
			if (info != null)
			{
				if (_recoveryTimer >= info.TierDecreaseLength)
				{
					// Dropping from tier 0 reaches -1, where ActiveInfo becomes null and recovery
					// stops.
					_hangoverLevel--;
					_recoveryTimer = 0f;
				}
				_recoveryTimer += Time.deltaTime;
			}
		}
	}
	#endregion
}
