using UnityEngine;

/// <summary>
/// Swaps the frame sets used by a rotation-driven frame setter. Active frames are used while a
/// player-detected behavior runs, and inactive frames at start and once it completes. The rotator
/// starts disabled and is enabled only when an await-activation behavior completes. All four
/// helpers are looked up in Start on this object or its children, so they must exist by then.
/// </summary>
public class RNR_MON_Sentinel_Anim_Controller : RNRAnimationController 
{
	public string[] FramesInactive = new string[0];
	public string[] FramesActive = new string[0];
	private RNRPlayerDetectedBehavior _detector;
	private RNRSetFrameByRotation _frameSetter;
	private RNRObjectRotater _rotator;
	private RNRAwaitActivationBehavior _activateBehavior;
	
	public override void Start()
	{
		base.Start();
		
		_rotator = GetComponentInChildren<RNRObjectRotater>();
		_frameSetter = GetComponent<RNRSetFrameByRotation>();
		
		_detector = GetComponentInChildren<RNRPlayerDetectedBehavior>();
		_activateBehavior = GetComponentInChildren<RNRAwaitActivationBehavior>();
		_detector.BehaviorStarted += SetActiveFrames;
		_detector.BehaviorCompleted += SetInactiveFrames;
		
		_rotator.enabled = false;
		_activateBehavior.BehaviorCompleted += BeginRotation;
		
		// Passes null because the handler ignores its argument.
		SetInactiveFrames(null);
	}
	
	private void SetActiveFrames(RNRAIBehavior aBehavior)
	{
		_frameSetter.SetFrames(FramesActive);
	}
	
	private void SetInactiveFrames(RNRAIBehavior aBehavior)
	{
		_frameSetter.SetFrames(FramesInactive);
	}
	
	private void BeginRotation(RNRAIBehavior aBehavior)
	{
		_rotator.enabled = true;
	}
}
