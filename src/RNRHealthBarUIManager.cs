using UnityEngine;
using System.Collections.Generic;

public class RNRHealthBarUIManager : MonoBehaviour 
{
	public GameObject FloatingBarPrefab;
	
	private Camera _gameCamera;
	private Camera _uiCamera;
	
	/// <summary>
	/// Guards Initialize, which runs from both Start and AddHealthBar; it is set even if no camera
	/// was found, and Update fills the cameras in later.
	/// </summary>
	private bool _isInitialized;
	
	private List<RNRFloatingHealthBar> _healthBars = new List<RNRFloatingHealthBar>();
	
	private void Start()
	{
		Initialize();
	}

	/// <summary>
	/// AddHealthBar calls this too, so cameras are looked up even if a bar is requested before
	/// Start has run.
	/// </summary>
	private void Initialize()
	{
		if (_isInitialized)
		{
			return;
		}
		
		if (GlobalData.GameCamera != null)
		{
			_gameCamera = GlobalData.GameCamera.Camera;
		}
		
		if (GlobalData.UIManager != null)
		{
			_uiCamera = GlobalData.UIManager.Camera;
		}
		
		_isInitialized = true;
	}

	private void Update()
	{
		// Retries each camera lookup every frame until GlobalData provides it, so bars start
		// positioning once both cameras exist.
		if (_gameCamera == null && GlobalData.GameCamera != null)
		{
			_gameCamera = GlobalData.GameCamera.Camera;
		}
		
		if (_uiCamera == null && GlobalData.UIManager != null)
		{
			_uiCamera = GlobalData.UIManager.Camera;
		}		
	}
	
	private void LateUpdate()
	{
		if (_gameCamera == null || _uiCamera == null) 
		{
			return;
		}
		
		// Walks backwards because RemoveHealthBar deletes from the list during the loop without
		// skipping the next entry.
		for (int i = _healthBars.Count - 1; i >= 0; i --)
		{
			RNRFloatingHealthBar _healthBar = _healthBars[i];
			
			if (_healthBar != null && _healthBar.Health != null) 
			{
				if (_healthBar.Health.gameObject.activeSelf == true) 
				{
					PositionHealthBar(_healthBar);
				}
				else 
				{
					// Hides the bar while its target is inactive.
					_healthBar.gameObject.SetActive(false);
				}
			}
			else 
			{
				// A destroyed bar or one with no Health is dropped from the list.
				RemoveHealthBar(_healthBar);
			}
		}
	}
	
	private void PositionHealthBar(RNRFloatingHealthBar aHealthBar)
	{
		if (_gameCamera == null || _uiCamera == null) 
		{
			return;
		}
		
		if (aHealthBar.Health == null) 
		{
			RemoveHealthBar(aHealthBar);
			return;
		}
				
		// Takes the point HealthBarOffset units above Center (offset 2 gives 2 units up) and turns
		// it into viewport coordinates, where x and y run 0 to 1 across the game camera's view.
		Vector3 _barPosition = _gameCamera.WorldToViewportPoint(aHealthBar.Health.Center.position + Vector3.up * aHealthBar.Health.HealthBarOffset);
		// Maps that viewport point into the UI camera's world space, then moves it one unit along
		// negative z.
		aHealthBar.transform.position = _uiCamera.ViewportToWorldPoint(_barPosition) - Vector3.forward;
	}
	
    public RNRFloatingHealthBar AddHealthBar(RNRHealthComponent aTarget)
	{                		
		Initialize();
		
		GameObject _gameObject = (GameObject)Instantiate(FloatingBarPrefab);
		
		RNRFloatingHealthBar _healthBar = _gameObject.GetComponent<RNRFloatingHealthBar>();
		_healthBar.SetupHealthBar(aTarget);
		
		// Positioned before parenting; assigning transform.parent keeps the world position.
		PositionHealthBar(_healthBar);
		
		_healthBar.transform.parent = transform;
		_healthBars.Add(_healthBar);
		
		return _healthBar;
	}
	
	public void ClearHealthBars()
	{
		for (int i = _healthBars.Count - 1; i >= 0; i --)
		{
			RNRFloatingHealthBar _healthBar = _healthBars[i];
			_healthBars.Remove(_healthBar);
			Destroy(_healthBar.gameObject);
		}
	}
	
	public void RemoveHealthBar(RNRFloatingHealthBar aHealthBar)
	{
		_healthBars.Remove(aHealthBar);
		if (aHealthBar != null)
		{
			Destroy(aHealthBar.gameObject);
		}
	}
	
	public void DisableHealthBars()
	{
		// LateUpdate hides again, on its next pass, any bar whose target is inactive.
		for (int i = 0; i < _healthBars.Count; i ++)
		{
			RNRFloatingHealthBar _healthBar = _healthBars[i];
			if (_healthBar != null)
			{
				_healthBar.gameObject.SetActive(false);
			}
		}
	}
	
	public void EnableHealthBars()
	{
		for (int i = 0; i < _healthBars.Count; i ++)
		{
			RNRFloatingHealthBar _healthBar = _healthBars[i];
			if (_healthBar != null)
			{
				_healthBar.gameObject.SetActive(true);
			}
		}
	}
}
