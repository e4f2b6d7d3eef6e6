/*
 * Keeps the HUD hidden every frame and, once BeginAbyss sets IsStarted, keeps Hero close to the
 * player by re-placing it just ahead of them. If the player strays past MaxOriginDistance, they
 * are moved back to the origin, the camera snaps, and Hero is re-placed.
 */
using System;
using UnityEngine;

public class RNRAbyssManager : MonoBehaviour 
{
	public Transform Hero;
	public bool IsStarted;
	public float PlaceOffsetAngle = 30f;
	public float PlaceOffset = 8f;
	public float MaxDistanceAway = 25f;
	public float MaxOriginDistance = 10000f;
	
	void LateUpdate () 
	{
		if(GlobalData.UIManager.IsHUDActive)
			GlobalData.UIManager.HideHUD();
		if(IsStarted)
		{
			// Vector2.Distance drops z, so only the XY-plane gap counts.
			if(Vector2.Distance(GlobalData.Player.transform.position, Hero.transform.position) >= MaxDistanceAway)
			{
				PlaceHero();
			}
			if(GlobalData.Player.transform.position.magnitude > MaxOriginDistance)
			{
				GlobalData.Player.transform.position = Vector3.zero;
				GlobalData.GameCamera.SnapToPlayer();
				PlaceHero();
			}
		}
	}
	
	void PlaceHero()
	{
		Vector3 offsetDirection = RNRHelper.ComplexDirectionToXYVector(GlobalData.Player.ComplexFacingDirection);
		// This jitters the facing angle by up to half of PlaceOffsetAngle each way, so the default
		// 30 gives -15 to 15 degrees.
		offsetDirection = UnityHelper.AngleToXYVector(UnityHelper.Vector2ToAngle(offsetDirection) + UnityEngine.Random.Range(-PlaceOffsetAngle/2, PlaceOffsetAngle/2));
		Hero.position = GlobalData.Player.transform.position + offsetDirection * PlaceOffset;
	}

	[RNRMessengable]
	public void BeginAbyss()
	{
		IsStarted = true;
	}
}
