/*
 * Keeps a list of option objects spread evenly on a circle, setting each one's DesiredPosition and
 * using a smaller circle while the player is on a ladder. Options that compare null are pruned
 * each physics step and when positions are recomputed.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNROptionManager : MonoBehaviour {
	
	public RNRActor Actor;
	public GameObject OptionPrefab;
	public List<RNROption> Options = new List<RNROption>();
	public int MaxCount = 3;
	public float Radius = 1.5f;
	public float LadderRadius = 0.5f;
	
	private RNRLadder _currentLadder;
	
	public bool HasRoom
	{
		get
		{
			return Options.Count < MaxCount;
		}
	}
	
	public float Increment
	{
		get
		{
			// With three options this is 120, placing them at 0, 120 and 240 degrees.
			return 360f / Options.Count;
		}
	}
	
	private void LateUpdate()
	{
		
		if(GlobalData.Player == null) { return; } // Look, this is a hack. Seems to be happening during testing.
		
		RNRLadder vCurrentLadder = GlobalData.Player.ClimbingLadder;
			
		// Recomputes only when the player steps onto or off a ladder; moving straight from one
		// ladder to another does not.
		if((_currentLadder == null && vCurrentLadder != null) || (_currentLadder != null && vCurrentLadder == null))
		{
			UpdateDesiredPositions();
		}
		
		_currentLadder = vCurrentLadder;
	}
	
	private void FixedUpdate()
	{
		for(int i = Options.Count - 1; i >= 0; i--)
		{
			RNROption vOption = Options[i];
			
			if(vOption == null)
			{
				Options.Remove(vOption);
			}
		}
	}
	
	public RNROption AddOption()
	{
		// AddOption does not check HasRoom; callers decide whether there is space.
		RNROption vNewOption = ((GameObject)GameObject.Instantiate(OptionPrefab, Actor.VisualCenter.position, Quaternion.identity)).GetComponent<RNROption>();
		vNewOption.transform.parent = transform;
		Options.Add(vNewOption);
		UpdateDesiredPositions();
		
		return vNewOption;
	}
	
	private void UpdateDesiredPositions()
	{
		float vRadius = GlobalData.Player.ClimbingLadder == null ? Radius : LadderRadius;
		
		for(int i = Options.Count - 1; i >= 0; i--)
		{
			RNROption vOption = Options[i];
			
			if(vOption == null)
			{
				Options.Remove(vOption);
			}
			else
			{
				vOption.DesiredPosition = UnityHelper.AngleToXYVector(i * Increment) * vRadius;
			}
		}
	}
}
