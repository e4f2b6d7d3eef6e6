/*
 * Plays a tick sound through the RNRSoundFX on the same object while running, and ticks faster as
 * the caller reports progress past the fractions in PercentChanges.
 */
using UnityEngine;

[RequireComponent(typeof(RNRSoundFX))]
public class RNRAlarmTimer : MonoBehaviour 
{

	public AudioClip TickSound;
	public AudioClip CompleteSound;
	public float[] PercentChanges = new float[0];
	
	private RNRSoundFX _soundFX;
	private bool _isRunning;
	private float _timer;
	public int _multiplier;
	
	private void Awake(){
        _soundFX = GetComponent<RNRSoundFX>();
    }
	
	public void BeginAlarmTimer()
	{
		_isRunning = true;
		// Starting at 2 makes the first Update tick right away instead of waiting a second.
		_timer = 2.0f;
		_multiplier = 1;
	}

	public void StopAlarmTimer()
	{
		_isRunning = false;
	}

	public void PlayCompleteSound()
	{
		if (CompleteSound != null)
		{
			_soundFX.PlaySFX(CompleteSound);
		}
	}
	
	public void UpdateAlarmTimer(float aTotalTime, float aCurrentTime)
	{
		// The fraction picks 1 plus the index of the last entry it reaches or passes; with
		// PercentChanges {0.5, 0.75}, 8 of 10 seconds gives 0.8 and a multiplier of 2, and below
		// 0.5 the multiplier stays as it was.
		float difference = aCurrentTime / aTotalTime;
		for (int i = 0; i < PercentChanges.Length; i++)
		{
			float percentChange = PercentChanges[i];
			if (difference >= percentChange)
			{
				_multiplier = i + 1;
			}
		}
	}
	
	private void Update()
	{
		if (!_isRunning)
		{
			return;
		}
		
		if (_timer >= 1.0f)
		{
			_soundFX.PlaySFX(TickSound);
			_timer = 0.0f;
		}
		
		// Scaling deltaTime by the multiplier gives one tick every 1/_multiplier seconds, about
		// every half second at 2.
		_timer += Time.deltaTime * _multiplier;
    }
}
