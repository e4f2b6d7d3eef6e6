using UnityEngine;

/// <summary>
/// A value between its minimum and MaxValue, stepped in a set number of increments, with an optional
/// handle that slides across Width to show it.
/// </summary>
public class RNRUISlider : MonoBehaviour 
{
	public Transform Handle;
	public float Width = 200.0f;
	public bool IsAllowChange = true;
	
	public event EventsDelegatesAndEnums.NotifyHandler ValueChanged;
	
	private float _currentValue;
	private float _minValue;
	private float _maxValue = 1.0f;
	private float _increment = 0.1f;
	
	public float MaxValue { get { return _maxValue; } }
	
	/// <summary>
	/// Set values are clamped into the bounds; ValueChanged is raised only when the value moves.
	/// </summary>
	public float CurrentValue
	{
		get { return _currentValue; }
		set
		{
			float newValue = Mathf.Clamp(value, _minValue, _maxValue);
			if(newValue == _currentValue)
				return;
			
			_currentValue = newValue;
			UpdateHandle();
			
			if(ValueChanged != null)
				ValueChanged();
		}
	}
	
	/// <summary>
	/// aIncrements is how many steps span the range: 0 to 1 in 20 increments steps by 0.05, and
	/// 1 to 100 in 99 steps by 1. Setup raises no ValueChanged.
	/// </summary>
	public void SetupSlider(float aValue, float aMinValue, float aMaxValue, int aIncrements = 1)
	{
		_minValue = aMinValue;
		_maxValue = aMaxValue;
		_increment = (aIncrements > 0) ? (aMaxValue - aMinValue) / aIncrements : 0.0f;
		_currentValue = Mathf.Clamp(aValue, _minValue, _maxValue);
		UpdateHandle();
	}
	
	public void IncreaseByIncrement()
	{
		IncreaseByAmount(_increment);
	}
	
	public void DecreaseByIncrement()
	{
		IncreaseByAmount(-_increment);
	}
	
	public void IncreaseByAmount(float aAmount)
	{
		if(IsAllowChange)
			CurrentValue = _currentValue + aAmount;
	}
	
	public void DecreaseByAmount(float aAmount)
	{
		IncreaseByAmount(-aAmount);
	}
	
	private void UpdateHandle()
	{
		if(Handle == null)
			return;
		
		float percent = (_maxValue > _minValue) ? (_currentValue - _minValue) / (_maxValue - _minValue) : 0.0f;
		Vector3 position = Handle.localPosition;
		Handle.localPosition = new Vector3((percent - 0.5f) * Width, position.y, position.z);
	}
}
