using UnityEngine;
using System.Collections;

/// <summary>
/// Shrine that drains souls along TransferCurve while the player interacts; at zero it corrupts the
/// zone and loads a level.
/// </summary>
public class RNRCorruptionShrine : RNRInteractableObject
{
	public static RNRCorruptionShrine Instance
	{
		get { return _instance; }
	}

	public string ShrineName = string.Empty;
	public int SoulCost = 1000;
	public GameObject CorruptionWave;
	public Vector3 CorruptionWaveOffset = Vector3.zero;
	public string ZoneName = string.Empty;
	public string ExitName = string.Empty;
	public GameObject SoulParticle;
	public int SoulParticleCount = 5;
	public float CostReturnSpeed = 15.0f;
	public float ScreenFlashInSpeed = 5.0f;
	public float ScreenFlashOutSpeed = 1.0f;
	public Color ScreenFlashColor = Color.black;
	public Color PlayerFlashColor = Color.red;
	public Color ShrineFlashColor = Color.black;
	public float ScreenFlashOpacity = 0.8f;
	public exSpriteFont CostFont;
	public RNRSpriteEffects SpriteEffects;
	public RNRSquashStretchAnimator ShrineSquashStretch;
	public string ShrineSquashStretchAnim = string.Empty;
	public Transform SoulTarget = null;
	public float EffectBreakDistance = 5.0f;
	public int CostSquashInterval = 100;
	public float ScreenShakeIntensity = 1.0f;
	public float LevelLoadDelay = 2.0f;

	public AudioClip ShrineCrackSFX;
	public AudioClip ShrineBreakSFX;

	public int[] ScreenFlashCounts = new int[0];

	/// <summary>
	/// The curve maps time to the fraction of SoulCost still owed; its last key's time is the full
	/// drain length (15 s by default).
	/// </summary>
	public AnimationCurve TransferCurve = new AnimationCurve(
		new Keyframe(0.0f, 1.0f),
		new Keyframe(15.0f, 0.0f));

	private RNRCorruptionSoul[] _souls = new RNRCorruptionSoul[0];
	private int _soulIndex = 0;

	private bool _isInteracting = false;
	private int _soulCount = 0;
	private float _timer = 0;
	private float _length = 0;

	Transform _soulOrigin;
	Transform _soulFollow;
	int _soulsTransferred;

	static RNRCorruptionShrine _instance = null;

	bool _didFlashScreen = false;
	int _costSquashCount = 0;
	int _screenFlashIndex = 0;

	protected override void Start()
	{
		base.Start();

		dw = GetComponent<RNRSoundFX>();
		
		CostFont.text = UnityHelper.GetNumberFormattedString(SoulCost);
		CostFont.Commit();

		_soulCount = SoulCost;
		// Assumes TransferCurve has at least one key.
		_length = TransferCurve.keys[TransferCurve.keys.Length - 1].time;

		// A fixed pool of soul particles reused round-robin instead of spawning new ones.
		_souls = new RNRCorruptionSoul[SoulParticleCount];
		for (int i = 0; i < _souls.Length; i++)
		{
			GameObject soulObject = (GameObject)GameObject.Instantiate(SoulParticle, transform.position, SoulParticle.transform.rotation);
			_souls[i] = soulObject.GetComponent<RNRCorruptionSoul>();
			soulObject.SetActive(false);
		}

		InteractionBegin += BeginCorruptionEffect;
		InteractionEnd += EndCorruptionEffect;

		// When a flash fade reaches its peak, HandleScreenFlash fades back out.
		GlobalData.UIManager.DesiredFadeReached += HandleScreenFlash;

		_instance = this;
	}

	void HandleScreenFlash()
	{
		if (_didFlashScreen)
		{
			GlobalData.UIManager.BeginFade(ScreenFlashColor, 0.0f, false, ScreenFlashOutSpeed);
			_didFlashScreen = false;
		}
	}

	void BeginCorruptionEffect()
	{
		_isInteracting = true;
		_soulOrigin = GlobalData.Player.VisualCenter;
		_soulFollow = SoulTarget;

		_costSquashCount = 1;
		_screenFlashIndex = 0;

		audio.Play();
	}

	void EndCorruptionEffect()
	{
		_isInteracting = false;
		_soulOrigin = SoulTarget;
		_soulFollow = GlobalData.Player.VisualCenter;
		// Paid souls go back to the player when the interaction ends before completion; after
		// CompleteCorruption enabled is false, so nothing is refunded.
		if (_soulsTransferred != 0 && enabled)
		{
			GlobalData.Player.GainSouls(_soulsTransferred);
			GlobalData.UIManager.InventoryUI.SetSoulCount();
		}

		_soulsTransferred = 0;

		audio.Stop();
	}

	void Update()
	{
		if (_isInteracting)
		{
			Vector3 movement = RNRInputHandler.GetMovement();
			GlobalData.Player.Move(movement);
			GlobalData.Player.SetDesiredFacingDirection(InteractionPoint.position - GlobalData.Player.VisualCenter.position);

			float distance = Vector2.Distance(GlobalData.Player.VisualCenter.position, InteractionPoint.position);
			if (distance > EffectBreakDistance)
			{
				GlobalData.Player.InteractionHandler.EndInteraction();
			}
			// With an empty inventory, the curve timer stops advancing and the drain stalls.
			if (GlobalData.Player.Inventory.SoulCount == 0)
				return;
		}

		// Time runs forward while interacting and rewinds CostReturnSpeed times faster when not,
		// clamped to [0, _length].
		_timer += _isInteracting ? Time.deltaTime : -Time.deltaTime * CostReturnSpeed;
		_timer = Mathf.Clamp(_timer, 0, _length);

		int tempCount = _soulCount;
		// Example: SoulCost 1000 on the default curve at 7.5 s gives (int)(0.5*1000) = 500 still
		// owed.
		_soulCount = (int)(TransferCurve.Evaluate(_timer) * SoulCost);

		if (tempCount != _soulCount)
		{
			// Capped at what the player holds, so _soulsTransferred can fall behind the curve.
			int spent = Mathf.Min(GlobalData.Player.Inventory.SoulCount, Mathf.Abs(_soulCount - tempCount));
			if (_isInteracting)
			{
				GlobalData.Player.Inventory.SpendSouls(spent);
				GlobalData.UIManager.InventoryUI.SetSoulCount();
				_soulsTransferred += spent;
				GlobalData.Player.FlashColor(PlayerFlashColor);
				FlashShrine(ShrineFlashColor);
			}

			RNRCorruptionSoul soul = _souls[_soulIndex];
			// Skips spawning when the next pooled soul is still in flight, so visuals can drop out
			// while the count keeps going.
			if (soul.gameObject.activeSelf == false)
			{
				soul.SpawnSoul(_soulOrigin, _soulFollow);
				_soulIndex = (_soulIndex + 1) % _souls.Length;
			}

			CostFont.text = UnityHelper.GetNumberFormattedString(SoulCost - _soulsTransferred);
			CostFont.Commit();

			// Each ScreenFlashCounts entry fires once, in order, when the remaining cost falls
			// below it; later thresholds should be smaller.
			if (_screenFlashIndex < ScreenFlashCounts.Length && SoulCost - _soulsTransferred < ScreenFlashCounts[_screenFlashIndex])
			{
				GlobalData.UIManager.BeginFade(ScreenFlashColor, ScreenFlashOpacity, false, ScreenFlashInSpeed);
				GlobalData.GameCamera.Shake(ScreenShakeIntensity);
				ShrineSquashStretch.PlaySquashStretch(ShrineSquashStretchAnim, true);
				_didFlashScreen = true;
				_screenFlashIndex++;
				dw.PlaySFX(ShrineCrackSFX);
			}

			if (_soulCount == 0)
			{
				CompleteCorruption();
			}
		}
	}

	void CompleteCorruption()
	{
		// Disabling first stops Update, and makes EndCorruptionEffect skip the refund during the
		// EndInteraction call below.
		enabled = false;
		GlobalData.Player.InteractionHandler.EndInteraction();
		GameObject.Instantiate(CorruptionWave, transform.position + CorruptionWaveOffset, Quaternion.identity);
		dw.PlaySFX(ShrineCrackSFX);
		CostFont.enabled = false;
		StartCoroutine("LoadCorruptLevel");

	}

	IEnumerator LoadCorruptLevel()
	{
		yield return new WaitForSeconds(LevelLoadDelay);
		// Waits LevelLoadDelay before saving the corrupt zone, raising max health and loading the
		// zone.
		GlobalData.Instance.ActiveSaveData.AddCorruptZone(ZoneName);
		GlobalData.Instance.ActiveSaveData.LastShrineVisited = ZoneName;
		GlobalData.Player.SetMaxHealth(GlobalData.Player.MaxHealth + GlobalData.Instance.ShrineHealthUpgrade);

		if (GlobalData.Instance.ActiveSaveData.CorruptZones.Count >= RNRAchievementHandler.TotalShrineAchievementValue)
		{
			RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.CHAMPION_OF_DARKNESS);
		}

		RNRGameManager.LoadLevel(ZoneName, ExitName);
	}

	public void FlashShrine(Color aColor)
	{
		SpriteEffects.FlashColors(Color.white, aColor);
	}
}
