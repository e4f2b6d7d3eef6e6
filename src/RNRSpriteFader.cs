using UnityEngine;

/// <summary>
/// Fades this object's sprite through the alpha of its material's _Multiply colour. A fade runs
/// from the current alpha at one full alpha per FadeLength seconds of unscaled time, so menus fade
/// while the game is paused.
/// </summary>
public class RNRSpriteFader : MonoBehaviour
{
	public float FadeLength = 0.25f;

	private float _alpha = 1.0f;
	private float _targetAlpha = 1.0f;
	private bool _isFading;

	public float Alpha
	{
		get { return _alpha; }
	}

	public bool IsFading
	{
		get { return _isFading; }
	}

	/// <summary>
	/// Sprites start opaque; the material is only written once an alpha is set or faded.
	/// </summary>
	private void Awake()
	{
		if (renderer != null)
		{
			RNRHelper.AddMaterialDestructor(gameObject).ActivateDestructor();
		}
	}

	/// <summary>
	/// Sets the alpha at once, clamped to 0..1, and stops any running fade.
	/// </summary>
	public void SetAlpha(float aAlpha)
	{
		_isFading = false;
		ApplyAlpha(aAlpha);
	}

	public void FadeSpriteIn()
	{
		BeginFade(1.0f);
	}

	public void FadeSpriteOut()
	{
		BeginFade(0.0f);
	}

	private void BeginFade(float aTarget)
	{
		_targetAlpha = aTarget;
		_isFading = !Mathf.Approximately(_alpha, aTarget);
	}

	private void Update()
	{
		if (!_isFading)
		{
			return;
		}

		float step = FadeLength > 0.0f ? GameTimer.DeltaTimeUnscaled / FadeLength : 1.0f;
		ApplyAlpha(Mathf.MoveTowards(_alpha, _targetAlpha, step));
		if (_alpha == _targetAlpha)
		{
			_isFading = false;
		}
	}

	private void ApplyAlpha(float aAlpha)
	{
		_alpha = Mathf.Clamp01(aAlpha);
		if (renderer != null)
		{
			Color color = renderer.material.GetColor("_Multiply");
			color.a = _alpha;
			renderer.material.SetColor("_Multiply", color);
		}
	}
}
