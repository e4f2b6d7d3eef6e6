using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tints every renderer under this object through its material's _Multiply and _Screen colours.
/// Multiply and Screen are the resting colours; a flash sets other colours and fades back to them
/// in 1 / speed seconds of unscaled time, so flashes also finish in paused menus. Disabling the
/// component freezes the current colours. Renderers with an RNRSpriteFader are left to the fader,
/// which drives the same _Multiply colour.
/// </summary>
public class RNRSpriteEffects : MonoBehaviour
{
	public Color Multiply = Color.white;
	public Color Screen = Color.black;
	public Color HitMultiply = Color.white;
	public Color HitScreen = Color.white;
	public float FlashSpeed = 5.0f;

	private List<Renderer> _renderers = new List<Renderer>();
	private Color _flashMultiply;
	private Color _flashScreen;
	private float _flashSpeed;
	private float _flashProgress = 1.0f;
	private Color _appliedMultiply;
	private Color _appliedScreen;
	private bool _isApplied;

	private void Awake()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			if (r.GetComponent<RNRSpriteFader>() == null)
			{
				RNRHelper.AddMaterialDestructor(r.gameObject).ActivateDestructor();
				_renderers.Add(r);
			}
		}
	}

	private void Update()
	{
		if (_flashProgress < 1.0f)
		{
			_flashProgress = Mathf.Clamp01(_flashProgress + GameTimer.DeltaTimeUnscaled * _flashSpeed);
			ApplyColors(Color.Lerp(_flashMultiply, Multiply, _flashProgress), Color.Lerp(_flashScreen, Screen, _flashProgress));
		}
		else if (!_isApplied || _appliedMultiply != Multiply || _appliedScreen != Screen)
		{
			ApplyColors(Multiply, Screen);
		}
	}

	public void FlashHit()
	{
		FlashColors(HitMultiply, HitScreen);
	}

	public void FlashColors(Color aMultiply, Color aScreen)
	{
		FlashColors(aMultiply, aScreen, FlashSpeed);
	}

	public void FlashColors(Color aMultiply, Color aScreen, float aSpeed)
	{
		_flashMultiply = aMultiply;
		_flashScreen = aScreen;
		_flashSpeed = aSpeed;
		_flashProgress = 0.0f;
		ApplyColors(aMultiply, aScreen);
	}

	public void FlashAfterSeconds(Color aMultiply, Color aScreen, float aSpeed, float aDelay)
	{
		StartCoroutine(FlashAfterDelay(aMultiply, aScreen, aSpeed, aDelay));
	}

	private IEnumerator FlashAfterDelay(Color aMultiply, Color aScreen, float aSpeed, float aDelay)
	{
		yield return new WaitForSeconds(aDelay);
		FlashColors(aMultiply, aScreen, aSpeed);
	}

	/// <summary>
	/// Sets colours at once with no fade back; they hold while the component is disabled.
	/// </summary>
	public void HardSetColors(Color aMultiply, Color aScreen)
	{
		_flashProgress = 1.0f;
		ApplyColors(aMultiply, aScreen);
	}

	public void ResetDefaultColors()
	{
		_flashProgress = 1.0f;
		ApplyColors(Multiply, Screen);
	}

	private void ApplyColors(Color aMultiply, Color aScreen)
	{
		for (int i = 0; i < _renderers.Count; i++)
		{
			Renderer r = _renderers[i];
			if (r != null)
			{
				r.material.SetColor("_Multiply", aMultiply);
				r.material.SetColor("_Screen", aScreen);
			}
		}

		_appliedMultiply = aMultiply;
		_appliedScreen = aScreen;
		_isApplied = true;
	}
}
