/*
 * Slows objects that carry RNRTimeDilator while they are inside its trigger, for as long as its
 * accumulated lifetime lasts. IncrementLifeTime activates or extends it and cancels a pending
 * shutdown. Update fades the aura in and, once _lifeTimer passes _lifeTime, starts EndHourglass.
 * EndHourglass fades out, waits the fader's FadeLength, ends dilation on every collider still
 * tracked and deactivates the object. Player and Option colliders are never affected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RNRHourglass : MonoBehaviour {
	
	public float ProjectileTimeScale = 0.35f;
	public float MotorTimeScale = 0.1f;
	public float AnimationTimeScale = 0.75f;
	private float _lifeTime;
	private float _lifeTimer;
	public float FadeAlpha = 0.5f;
	private RNRSpriteFader _fader;
	private bool _isFadingOut;
	private exSprite _sprite;
	/// <summary>
	/// Colliders dilated and not yet exited, released when the hourglass shuts down.
	/// </summary>
	private List<Collider> _dilated = new List<Collider>();
	
	public bool IsActive
	{
		get
		{
			return _lifeTime > 0;
		}
	}
	
	private void Awake ()
	{
		_fader = GetComponentInChildren<RNRSpriteFader>();
		_sprite = _fader.GetComponent<exSprite>();
		_fader.SetAlpha(0.0f);
	}
	
	private void OnTriggerEnter(Collider aOther)
	{
		if(_isFadingOut || aOther.CompareTag("Player") || aOther.CompareTag("Option")) { return; }
		
		RNRTimeDilator vDilator = aOther.GetComponent<RNRTimeDilator>();
		
		if(vDilator != null)
		{
			vDilator.BeginTimeDilation(AnimationTimeScale, MotorTimeScale, ProjectileTimeScale);
			if(!_dilated.Contains(aOther)) { _dilated.Add(aOther); }
		}
	}
	
	private void OnTriggerExit(Collider aOther)
	{
		// Exits still end dilation while fading out; objects left inside are released at deactivation.
		if(aOther.tag == "Player" || aOther.tag == "Option") { return; }
		
		_dilated.Remove(aOther);
		// Sent even to colliders that were never dilated; receivers without EndTimeDilation are
		// ignored.
		aOther.gameObject.SendMessage("EndTimeDilation", SendMessageOptions.DontRequireReceiver);
	}
	
	private void Update () {
		if(!gameObject.activeSelf || _isFadingOut) { return; }
		
		// Alpha rises by 1/FadeLength per second up to FadeAlpha; with FadeLength 1 and FadeAlpha
		// 0.5 this takes about half a second.
		if(_fader.Alpha < FadeAlpha)
		{
			_fader.SetAlpha(_fader.Alpha + Time.deltaTime / _fader.FadeLength);
		}
		
		// TurnOff relies on this check: with _lifeTime at zero, the next frame with a positive
		// timer ends the hourglass. EndHourglass sets _isFadingOut before its first yield, so
		// Update starts it only once.
		if(_lifeTimer > _lifeTime)
		{
			StartCoroutine("EndHourglass");
		}
			
		_lifeTimer += Time.deltaTime;
	}
	
	public void IncrementLifeTime(float aSeconds)
	{
		IncrementLifeTime(aSeconds, true);
	}
	
	public void IncrementLifeTime(float aSeconds, bool aIsShowAura)
	{
		if(_fader == null)
		{
			_fader = GetComponentInChildren<RNRSpriteFader>();
		}
		
		if(_sprite == null)
		{
			_sprite = GetComponentInChildren<exSprite>();
		}
		
		// The aura is hidden only when asked and the hourglass is starting from inactive;
		// extending an active one always shows it.
		if(!aIsShowAura && !gameObject.activeSelf)
		{
			// Don't show the aura!
			_sprite.enabled = false;
		}
		else
		{
			_sprite.enabled = true;
		}
		
		_lifeTime += aSeconds;
		
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			_lifeTimer = 0.0f;
		}
		
		_isFadingOut = false;
		
		GlobalData.UIManager.StatusEffectsUI.AddStatusIcon("STATUS_Time");
		// Cancels a running EndHourglass, so an extension during the fade-out keeps the hourglass
		// alive.
		StopAllCoroutines();
	}
	
	public void TurnOff()
	{
		_lifeTime = 0.0f;
	}
	
	private IEnumerator EndHourglass()
	{
		_fader.FadeSpriteOut();
		_lifeTimer = 0.0f;
		_lifeTime = 0.0f;
		_isFadingOut = true;
		
		GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Time");
		
		yield return new WaitForSeconds(_fader.FadeLength);
		
		Collider[] vInside = _dilated.ToArray();
		_dilated.Clear();
		foreach(Collider vCollider in vInside)
		{
			if(vCollider != null)
			{
				vCollider.gameObject.SendMessage("EndTimeDilation", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		gameObject.SetActive(false);
	}
}
