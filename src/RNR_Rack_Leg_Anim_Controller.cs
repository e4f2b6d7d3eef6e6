/*
 * Plays the leg sprite's walk or strafe clip, chosen from a direction table keyed by the actor's
 * facing and the leg direction relative to the current target. Start registers the clip names in
 * that table, then follows facing changes. Update pauses the legs while the actor stands still. It
 * also tracks the frame index, which the body controller reads to match its walk frame, and raises
 * LegFrameChanged whenever it changes.
 */
using UnityEngine;

public class RNR_Rack_Leg_Anim_Controller : MonoBehaviour
{
	public string NorthWalk = string.Empty;
	public string NorthWestWalk = string.Empty;
	public string WestWalk = string.Empty;
	public string SouthWestWalk = string.Empty;
	public string SouthWalk = string.Empty;
	
	public string NorthStrafe = string.Empty;
	public string NorthWestStrafe = string.Empty;
	public string WestStrafe = string.Empty;
	public string SouthWestStrafe = string.Empty;
	public string SouthStrafe = string.Empty;
	
	private int _previousLegFrame = 0;
	private int _currentLegFrame = 0;
	
	public int CurrentLegFrame 
	{
		get { return _currentLegFrame; }
	}
	
	public RNRLegAnimData CurrentAnim = null;
	
	public RNRActor Rack = null;
	public RNRTargetHandler TargetHandler = null;
	public exSprite LegSprite = null;
	
	
	private void Awake()
	{
	}
	
	private void Start ()
	{
		GlobalData.SetupLegAnimTable(NorthWalk, NorthStrafe, NorthWestWalk, NorthWestStrafe, WestWalk, WestStrafe, SouthWestWalk, SouthWestStrafe, SouthWalk, SouthStrafe);
		if(Rack == null)
		{
			Rack = transform.parent.GetComponent<RNRActor>();
		}

		if(LegSprite == null)
		{
			LegSprite = GetComponent<exSprite>();
		}
		
		// Starts with the north leg direction, then subscribes and fires a facing change so the
		// best clip is chosen at once.
		SetLegAnimation(GlobalData.GetLegAnimation(Rack.ComplexFacingDirection, EventsDelegatesAndEnums.CardinalDirection.North));
		
		Rack.ComplexFacingDirectionChanged += SetBestLegAnimation;
		Rack.OnComplexFacingDirectionChanged();
	}
		
	private void Update()
	{
		// The frame is sampled each update and compared with the last one, so LegFrameChanged
		// fires once per frame change.
		_previousLegFrame = _currentLegFrame;
		_currentLegFrame = LegSprite.spanim.GetCurFrameIndex();
		
		if(_previousLegFrame != _currentLegFrame)
		{
			OnLegFrameChanged();
		}
		
		if(Rack.MoveVector == Vector3.zero || Rack.GetCurrentSpeed() == 0)
		{
			PauseAnimation();
		}
		else
		{
			ResumeAnimation();
			SetBestLegAnimation();
		}
	}
	
	private void SetBestLegAnimation()
	{
		// Without a target, the legs use the north entry for the current facing. With one, the
		// entry depends on where the target lies relative to the move vector.
		EventsDelegatesAndEnums.CardinalDirection legDirection = EventsDelegatesAndEnums.CardinalDirection.North;
		if(TargetHandler != null && TargetHandler.CurrentTarget != null)
		{
			Transform target = TargetHandler.CurrentTarget.TargetPoint;
			Vector3 targetDirection = (Vector3)RNRHelper.GetXYVectorBetweenPoints(target.position, Rack.VisualCenter.position);
			legDirection = RNRHelper.GetRelativeCardinalDirection(targetDirection, Rack.MoveVector);
		}
		
		SetLegAnimation(GlobalData.GetLegAnimation(Rack.ComplexFacingDirection, legDirection));
	}
	
	private void SetLegAnimation(RNRLegAnimData aAnimData)
	{
		// Reference comparison skips a restart when the table returns the same entry.
		if(CurrentAnim == aAnimData)
		{
			return;
		}
		
		// The new clip starts at the current frame index, so the stride continues when switching
		// between walk and strafe.
		LegSprite.spanim.Play(aAnimData.AnimName, _currentLegFrame);
		LegSprite.spanim.GetCurrentAnimation().speed = aAnimData.AnimSpeed;
		LegSprite.scale = aAnimData.AnimScale;
		CurrentAnim = aAnimData;
		
		OnLegFrameChanged();
	}
	
	public event EventsDelegatesAndEnums.NotifyHandler LegFrameChanged;
		
	public void OnLegFrameChanged()
	{
		if(LegFrameChanged != null)
		{
			LegFrameChanged();
		}
	}
	
	protected void PauseAnimation()
	{
		LegSprite.spanim.Pause();
	}
	
	protected void ResumeAnimation()
	{
		LegSprite.spanim.Resume();
	}
	
	private void OnDestroy()
	{
		Rack.ComplexFacingDirectionChanged -= SetBestLegAnimation;
	}
}
