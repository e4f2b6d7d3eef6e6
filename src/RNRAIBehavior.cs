/*
 * Base for AI behaviours run by an RNRAIBehaviorHandler. The handler raises BehaviorStarted,
 * BehaviorCompleted and BehaviorExited as it switches behaviours, and Start wires those events to
 * sound and squash-stretch playback. Subclasses override Perform, which the handler calls every
 * frame while the behaviour is current; returning true completes it.
 */
using UnityEngine;

public class RNRAIBehavior : MonoBehaviour 
{
	public event EventsDelegatesAndEnums.BehaviorEventHandler BehaviorStarted;
	public event EventsDelegatesAndEnums.BehaviorEventHandler BehaviorCompleted;
	public event EventsDelegatesAndEnums.BehaviorEventHandler BehaviorExited;
	public event EventsDelegatesAndEnums.GameObjectEventHandler Colide;
	
	public RNRAIBehaviorHandler Handler;
	
	public bool CanBeInterrupted = true;
	public string ActivateSquashAnim = string.Empty;
	
	public AudioClip ActivateSound;
	public AudioClip PerformSound;
	public float PerformSoundDelay;
	
	public bool IsForceActivateSquashAnim;
	
	public bool IsDebugDraw;
	public Color DebugColor = Color.white;
	
	protected RNRSoundFX _soundFX;
	protected Transform _transform;
	
	protected virtual void OnDrawGizmos()
	{
		if (IsDebugDraw)
		{
			DebugDraw();
		}
	}
	
	public virtual void DebugDraw()
	{
		Gizmos.color = DebugColor;
	}
	
	public void OnBehaviorStarted()
	{
		if (BehaviorStarted != null)
		{
			BehaviorStarted(this);
		}
	}
	
	public void OnBehaviorCompleted()
	{
		if (BehaviorCompleted != null)
		{
			BehaviorCompleted(this);
		}
	}
	
	public void OnBehaviorExited()
	{
		if (BehaviorExited != null)
		{
			BehaviorExited(this);
		}
	}
	
	public void OnCollide(GameObject aGameObject)
	{
		if (Colide != null)
		{
			Colide(aGameObject);
		}
	}
	
	protected virtual void Awake()
	{
		_transform = transform;
		_soundFX = GetComponent<RNRSoundFX>();
	}
	
	protected virtual void Start()
	{
		SetupBasicEvents();
	}
	
	/// <summary>
	/// Runs from Start, so it comes after the handler's Awake has set Handler. The parent's
	/// RNRSoundFX replaces the one Awake found, so a parent transform is required. These handlers
	/// run before any that a subclass adds after base.Start.
	/// </summary>
	public void SetupBasicEvents()
	{
		_soundFX = transform.parent.GetComponent<RNRSoundFX>();
		BehaviorStarted += PlaySounds;
		BehaviorExited += StopSounds;
		BehaviorCompleted += StopSounds;
		BehaviorStarted += PlaySquashStretchAnim;
	}
	
	private void PlaySounds(RNRAIBehavior aBehavior)
	{
		if (ActivateSound != null)
		{
			if (_soundFX != null)
			{
				_soundFX.PlayChildSFX(ActivateSound);
			}
			else
			{
				Debug.LogError(name + " does not have an RNRSoundFX component, please add one");
			}
		}
		
		if (PerformSound != null)
		{
			// Uses the handler's shared audio source, so this clip replaces whatever another
			// behaviour left on it; the cast to ulong drops the fraction of PerformSoundDelay.
			Handler.audio.clip = PerformSound;
			Handler.audio.Play((ulong)PerformSoundDelay);
		}
	}
	
	private void StopSounds(RNRAIBehavior aBehavior)
	{
		if (PerformSound != null)
		{
			Handler.audio.Stop();
		}
	}
	
	protected void PlaySquashStretchAnim(RNRAIBehavior aBehavior)
	{
		if (ActivateSquashAnim != string.Empty)
		{
			Handler.Actor.PlaySquashStretch(ActivateSquashAnim, IsForceActivateSquashAnim);
		}
	}
	
	public virtual bool Perform() { return false; }
}
