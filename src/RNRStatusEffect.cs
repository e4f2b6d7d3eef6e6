/*
 * Base for timed status effects, with a non-empty icon name shown on creation and removed in
 * EndEffect. Each UpdateEffect call runs the interval action once the timer passes the next
 * boundary, and returns true after the maximum count. With a count of zero or less, it simply ends
 * once the whole length has passed.
 */
using UnityEngine;

public class RNRStatusEffect
{
	private float _timer;
	
	private float _intervalLength;
	
	private int _maxCount;
	
	private int _intervalCount;
	
	private string _iconName = string.Empty;
	
	private bool _isIntervalEffect = true;

	public RNRStatusEffect(string aIconName, float aLength, int aCount)
	{
		// A length of 10 with a count of 10 gives a 1 second interval, with actions after the
		// timer passes 0, 1, 2 and so on.
		_intervalLength = (aCount > 0) ? aLength / aCount : aLength;
		
		_maxCount = aCount;
		
		_timer = 0.0f;
		
		_intervalCount = 0;
		
		_iconName = aIconName;
		
		if (aCount <= 0) _isIntervalEffect = false;
		
		if (_iconName != string.Empty)
			GlobalData.UIManager.StatusEffectsUI.AddStatusIcon(_iconName);
	}
	
	public void IncreaseCount(int aCount)
	{
		// Raising the count keeps the interval, so the effect lasts longer.
		_maxCount += aCount;
	}
	
	public bool UpdateEffect()
	{	
		if (_isIntervalEffect)
		{		
			if (_timer > _intervalLength * _intervalCount)
			{
				PerformIntervalAction();
				
				_intervalCount++;
			
				if (_intervalCount >= _maxCount)
				{
					EndEffect();
					
					return true;
				}
			}
		}
		else if (_timer > _intervalLength)
		{
			EndEffect();
			
			return true;
		}
		
		_timer += Time.deltaTime;
		
		return false;
	}
	
	public virtual void PerformIntervalAction()
	{
		
	}
	
	public virtual void EndEffect()
	{
		GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon(_iconName);
	}
}
