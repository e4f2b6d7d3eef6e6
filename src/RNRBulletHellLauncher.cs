/*
 * Drives timed bullet patterns. Start initializes each RNRVolleyInfo with an optional spawner
 * effect, and while firing, Update advances a shared timer and hands each volley its time relative
 * to that volley's StartTime. A launch ends, or restarts when IsLoop is set, once every volley
 * reports complete or the timer passes Length. BeginLaunch resets the timer and volleys, while
 * EndLaunch and PauseLaunch stop firing. Each volley spaces its shots over its Length and repeats
 * RunCount times, endlessly when that is zero or less.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RNRBulletHellLauncher : MonoBehaviour
{
	public List<RNRVolleyInfo> VolleyInfos = new List<RNRVolleyInfo>();
	public GameObject SpawnerPrefab;
	public bool IsBeginOnStart;
	public bool IsLoop;
	public bool IsAlignPlayerOnStart;
	public float AlignStartOffset;
	public float MinStartDelay;
	public float MaxStartDelay;
	private float _timer;
	private bool _isFiring;
	private bool _isLoopingSpawner;
	/// <summary>
	/// Holds the StartTime of the first list entry and is used as the moment to aim at the player.
	/// It is the earliest volley only if the list is ordered, as SortVolleyInfos does.
	/// </summary>
	private float _firstBulletTime;
	public bool IsFiring
	{
		get
		{
			return _isFiring;
		}
	}
	
	public float Length = 10f;
	public event EventsDelegatesAndEnums.NotifyHandler LaunchBegin;
	
	/// <summary>
	/// Stays empty when no actor layer is found, and volleys then leave spawned bullets on their
	/// prefab's start layer.
	/// </summary>
	private string _desiredLayer = string.Empty;
	public string DesiredLayer
	{
		get
		{
			return _desiredLayer;
		}
	}
	
	public event EventsDelegatesAndEnums.NotifyHandler LaunchEnd;
	private bool _startAlignSet;
	private RNRMessenger _messenger;
	private RNRSoundFX _soundFX;
	
	void Start()
	{
		_soundFX = GetComponent<RNRSoundFX>();
		_messenger = GetComponent<RNRMessenger>();
		// Copies the start layer of an RNRActor located via GetComponentUpward so that spawned
		// bullets share the actor's layer.
		RNRActor actor = UnityHelper.GetComponentUpward<RNRActor>(transform);
		if(actor != null)
		{
			RNRLayerElement layerElement = actor.GetComponent<RNRLayerElement>();
			if(layerElement != null)
			{
				_desiredLayer = layerElement.StartLayerName;
			}
		}
		
		for(int i = 0; i < VolleyInfos.Count; i++)
		{
			RNRVolleyInfo volleyInfo = VolleyInfos[i];
			if(volleyInfo.ShotOrigin == null)
			{
				volleyInfo.ShotOrigin = transform;
			}
			
			RNRBulletSpawner spawner = null;
			if(SpawnerPrefab != null)
			{
				// Each volley gets its own spawner instance at its shot origin, parented here,
				// with its sprite hidden and its animation ended until the volley fires.
				spawner = (Instantiate(SpawnerPrefab, volleyInfo.ShotOrigin.position, Quaternion.identity) as GameObject).GetComponent<RNRBulletSpawner>();
				spawner.transform.parent = transform; 
				spawner.Sprite.enabled = false;
				if(i == 0)
				{
					_isLoopingSpawner = spawner.IsLoopAnim; //assume first spawner has desired loop setting
				}
				spawner.EndSpawnAnim();
			}

			// When no SpawnerPrefab is set, volleys receive a null spawner, and the volley code
			// checks for that before touching it.
			volleyInfo.Initialize(this, spawner);
		}		
		// Leaves the launcher idle and raises LaunchEnd before any launch has begun.
		EndLaunch();
		if(IsBeginOnStart)
		{
			// The delay is drawn between MinStartDelay and MaxStartDelay. The coroutine skips
			// beginning if a launch is already running when it wakes.
			BeginWithDelay(UnityEngine.Random.Range(MinStartDelay, MaxStartDelay));
		}
		
		if(VolleyInfos.Count > 0)
		{
			RNRVolleyInfo firstVolley = VolleyInfos[0];
			_firstBulletTime = firstVolley.StartTime;
		}
	}
	
	public void PlayWaveStartSound(AudioClip aSound)
	{
		if(aSound != null)
		{
			if(_soundFX!=null)
			{
				_soundFX.PlayChildSFX(aSound);
			}
			else
			{
				Debug.LogError(name + " does not have an RNRSoundFX component, please add one");
			}
		}
	}
	
	void Update()
	{
		if(!_isFiring)
		{
			return;
		}
		// Aims once per launch. When the timer reaches the first volley's start, the launcher
		// turns toward the player's visual centre, offset by AlignStartOffset.
		if(IsAlignPlayerOnStart && !_startAlignSet && _timer >= _firstBulletTime)
		{
			float angle = UnityHelper.Vector2ToAngle((Vector2)(GlobalData.Player.VisualCenter.position - transform.position)) + AlignStartOffset;
			transform.rotation = RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(angle));
			_startAlignSet = true;
		}
		
		int completeLaunches = 0;
		for(int i = 0; i < VolleyInfos.Count; i++)
		{
			RNRVolleyInfo volleyInfo = VolleyInfos[i];
			// Negative offsets mean the volley has not started. For example, timer 0.5 with
			// StartTime 2 passes -1.5, and the volley does nothing.
			volleyInfo.UpdateLaunch(_timer - volleyInfo.StartTime);
			if(volleyInfo.IsComplete)
			{
				completeLaunches++;
			}
		}
		
		// An empty volley list counts as all complete (0 == 0), so such a launch ends or restarts
		// on its first firing frame.
		if(completeLaunches == VolleyInfos.Count || _timer > Length)
		{
			if(IsLoop)
			{
				// Looping goes through BeginLaunch, which zeroes the timer and every volley's
				// counters, so the pattern replays from the start.
				BeginLaunch();
			}
			else
			{
				EndLaunch();
			}
		}
		// Only this clock is scaled. Volleys advance their shot timers by unscaled deltaTime, so
		// the hourglass delays volley start times and the Length cutoff but not the spacing of
		// shots within a volley.
		float timeMod = (GlobalData.Player != null && GlobalData.Player.Hourglass.IsActive ? GlobalData.Player.Hourglass.ProjectileTimeScale : 1f);
		_timer += Time.deltaTime * timeMod;
	}
	
	public void SortVolleyInfos()
	{
		// List.Sort is not stable, so volleys with equal start times may change order.
		VolleyInfos.Sort(CompareByStartTime);
	}
	
	static int CompareByStartTime(RNRVolleyInfo a, RNRVolleyInfo b)
	{
		return a.StartTime.CompareTo(b.StartTime);
	}
	
	public void BeginWithDelay(float aDelay)
	{
		// The coroutine is started by name, and aDelay is passed through as its aSeconds argument.
		StartCoroutine("BeginLaunchAfterSeconds", aDelay);
	}
	
	System.Collections.IEnumerator BeginLaunchAfterSeconds(float aSeconds)
	{
		yield return new WaitForSeconds(aSeconds);
		if(!_isFiring)
		{
			BeginLaunch();
		}
	}
	
	public void OnLaunchBegin()
	{
		if(LaunchBegin != null)
		{
			LaunchBegin();
		}
	}
	
	public void OnLaunchEnd()
	{
		if(LaunchEnd != null)
		{
			LaunchEnd();
		}
	}

	[RNRMessengableAttribute]
	public void BeginLaunch()
	{
		_timer = 0f;
		_isFiring = true;
		// Clearing this flag makes the player alignment run again on every launch, including
		// loops.
		_startAlignSet = false;
		for(int i = 0; i < VolleyInfos.Count; i++)
		{
			VolleyInfos[i].Reset();
		}
		OnLaunchBegin();
		if(audio != null)
		{
			audio.Play();
		}
	}
	
	[RNRMessengableAttribute]
	public void EndLaunch()
	{
		_isFiring = false;
		for(int i = 0; i < VolleyInfos.Count; i++)
		{
			// Spawners are null when no SpawnerPrefab was set.
			if(VolleyInfos[i].Spawner != null)
			{
				VolleyInfos[i].Spawner.EndSpawnAnim();
			}
		}
		OnLaunchEnd();
		if(audio != null)
		{
			audio.Stop();
		}
	}
	
	public void PauseLaunch()
	{
		_isFiring = false;
		if(audio != null)
		{
			audio.Pause();
		}
		// The timer keeps its value while paused and Update skips it, so ResumeLaunch continues
		// the pattern where it stopped. Spawner animations are only toggled when the first spawner
		// loops its animation.
		if(SpawnerPrefab != null && _isLoopingSpawner)
		{
			for(int i = 0; i < VolleyInfos.Count; i++)
			{
				RNRVolleyInfo volleyInfo = VolleyInfos[i];
				volleyInfo.Spawner.EndSpawnAnim();
			}
		}
	}
	
	[RNRMessengableAttribute]
	public void ResumeLaunch()
	{
		_isFiring = true;
		if(audio != null)
		{
			audio.Play();
		}
		if(SpawnerPrefab != null && _isLoopingSpawner)
		{
			for(int i = 0; i < VolleyInfos.Count; i++)
			{
				RNRVolleyInfo volleyInfo = VolleyInfos[i];
				volleyInfo.Spawner.PlaySpawnAnim();
			}
		}
	}
}

/// <summary>
/// Holds per-volley inspector settings plus runtime counters. The launcher owns the list and drives
/// each entry through Initialize, Reset and UpdateLaunch.
/// </summary>
[Serializable]
public class RNRVolleyInfo
{
	public bool IsShowInEditor;
	public string Name = string.Empty;
	public GameObject BulletPrefab;
	public int ShotCount = 1;
	public int RunCount = 1;
	public float StartTime;
	public float Length = 1f;
	public Transform ShotOrigin;
	public float EndDelay = 0.5f;
	public bool IsPlayerRelative;
	/// <summary>
	/// An angle offset added to the aim, sampled at the volley's shot timer in seconds. The default
	/// flat curve adds nothing.
	/// </summary>
	public AnimationCurve Offset = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,0));
	public bool IsBurstFire;
	public float LaunchAngle = 90f;
	public bool IsRandomAngle;
	public int BurstShots = 5;
	private float _shotTimer;
	private int _timesRan;
	private int _shotsFired;
	private float _shotInterval;
	private string _spawnLayer = string.Empty;
	private RNRBulletSpawner _spawner;
	private bool _waveStarted;
	public AudioClip VolleyStartSound;
	
	private RNRBulletHellLauncher _launcher;
	
	public Vector3 Forward
	{
		get
		{
			// The player-relative vector is not normalized; SpawnBullet only uses its angle.
			return IsPlayerRelative ? GlobalData.Player.VisualCenter.position - ShotOrigin.position : ShotOrigin.right;
		}
	}
	public RNRBulletSpawner Spawner
	{
		get
		{
			return _spawner;
		}
	}
	public bool IsComplete
	{
		get
		{
			// A RunCount of zero or less never completes, so such a volley keeps repeating and the
			// launch only ends through the launcher's Length.
			return RunCount > 0 && _timesRan >= RunCount;
		}
	}
	
	public void Initialize(RNRBulletHellLauncher aLauncher, RNRBulletSpawner aSpawner)
	{
		// Sets the spacing between shots. For example, Length 1 and ShotCount 4 give 0.25s. This
		// is float division, so ShotCount 0 gives Infinity (or NaN when Length is also 0) instead
		// of throwing.
		_shotInterval = Length / ShotCount;
		_spawner = aSpawner;
		if(ShotOrigin == null)
		{
			ShotOrigin = aLauncher.transform;
		}
		
		_spawnLayer = aLauncher.DesiredLayer;
		
		_launcher = aLauncher;
		Reset();
	}
	
	public void Reset()
	{
		_shotTimer = 0f;
		_shotsFired = 0;
		_timesRan = 0;
		_waveStarted = false;
	}
	
	public bool UpdateLaunch(float aNormalizedTime)
	{
		// Only the sign of aNormalizedTime matters; pacing comes from the volley's own _shotTimer.
		// The return value is false on every path.
		if(aNormalizedTime < 0f || IsComplete)
		{
			return false;
		}
		if(!_waveStarted)
		{
			// Because _waveStarted is only cleared by Reset, the start sound plays once per
			// launch, not once per run.
			_launcher.PlayWaveStartSound(VolleyStartSound);
			_waveStarted = true;
		}
		if(_shotsFired < ShotCount)
		{
			// At most one shot fires per frame. Shot n (counting from 0) fires on the first frame
			// where the timer exceeds n times the interval, so with an interval of 0.25, shots
			// fire once past 0, 0.25, 0.5 and 0.75.
			if(_shotTimer > _shotsFired * _shotInterval)
			{
				SpawnBullet();
			}
		}
		else if(_shotTimer > _shotsFired * _shotInterval + EndDelay)
		{
			// After the last shot, a run only counts once EndDelay has passed beyond the next
			// slot. For example, 4 shots at 0.25 with EndDelay 0.5 wait until the timer exceeds
			// 1.5.
			_timesRan++;
			if(RunCount <= 0 || _timesRan < RunCount)
			{
				_shotTimer = 0f;
				_shotsFired = 0;
			}
			else if(_spawner != null && _spawner.IsLoopAnim)
			{
				// After the final run, a looping spawner animation is ended here because no
				// further shot will touch it.
				_spawner.EndSpawnAnim();
			}
		}
		_shotTimer += Time.deltaTime;
		return false;
	}
	
	private void SpawnBullet()
	{
		if(IsBurstFire)
		{
			// The fan is centred on the aim plus the offset and starts half of LaunchAngle below
			// it. Without random angles it steps LaunchAngle / BurstShots, so aim 0, LaunchAngle
			// 90 and 5 shots give -45, -27, -9, 9 and 27, never reaching the upper edge.
			float angle = UnityHelper.Vector2ToAngle(Forward) + Offset.Evaluate(_shotTimer) - LaunchAngle / 2f;
			float angleMax = angle + LaunchAngle;
			for(int i = 0; i < BurstShots; i++)
			{
				float angleLerp = IsRandomAngle ? UnityEngine.Random.Range(angle, angleMax) : angle + i * (LaunchAngle / BurstShots);
				CreateBulletOnDesiredLayer(angleLerp);
				
				//Spawner can be null for HUD bullethell UI
				if(_spawner != null && 
					((i == BurstShots - 1 && !_spawner.IsLoopAnim) || //end spawner start on last spawn 
					(_spawner.IsLoopAnim && !_spawner.IsPlaying))) //if spawner could be looping, only start if not playing
				{
					_spawner.PlaySpawnAnim();
				}
			}
		}
		else
		{
			float launchAngle = UnityHelper.Vector2ToAngle(Forward) + Offset.Evaluate(_shotTimer);
			CreateBulletOnDesiredLayer(launchAngle);
			
			//Spawner can be null for HUD bullethell UI
			if(_spawner != null && 
				(!_spawner.IsLoopAnim ||
				(_spawner.IsLoopAnim && !_spawner.IsPlaying)))
			{
				_spawner.PlaySpawnAnim();
			}
		}
		// A whole burst counts as one shot toward ShotCount.
		_shotsFired++;
	}
	
	private void CreateBulletOnDesiredLayer(float aLaunchAngle)
	{
		GameObject newBullet = 
			(GameObject)UnityEngine.Object.Instantiate(BulletPrefab, ShotOrigin.position, RNRHelper.GetZRotation(UnityHelper.AngleToXYVector(aLaunchAngle)));
		RNRLayerElement elementLayer = newBullet.GetComponent<RNRLayerElement>();
		// The bullet's start layer is only overridden when the launcher found a layer.
		if(elementLayer!=null && _spawnLayer != string.Empty)
		{
			elementLayer.StartLayerName = _spawnLayer;
		}
	}
	
	/// <summary>
	/// Copies the inspector settings under a name suffixed " Copy", and rebuilds the Offset curve
	/// from its keys so the copy gets its own curve object. VolleyStartSound and the runtime
	/// counters are not copied.
	/// </summary>
	public void CopyFrom(RNRVolleyInfo aVolley)
	{
		Name = aVolley.Name + " Copy";
		IsShowInEditor = aVolley.IsShowInEditor;
		BulletPrefab = aVolley.BulletPrefab;
		StartTime = aVolley.StartTime;
		ShotCount = aVolley.ShotCount;
		ShotOrigin = aVolley.ShotOrigin;
		RunCount = aVolley.RunCount;
		Length = aVolley.Length;
		EndDelay = aVolley.EndDelay;
		IsPlayerRelative = aVolley.IsPlayerRelative;
		Offset = new AnimationCurve(aVolley.Offset.keys);
		IsBurstFire = aVolley.IsBurstFire;
		LaunchAngle = aVolley.LaunchAngle;
		IsRandomAngle = aVolley.IsRandomAngle;
		BurstShots = aVolley.BurstShots;
	}
}
