/*
 * At start, begins a black fade and optionally hides the HUD; PlayAnimation plays a clip by name.
 */
using UnityEngine;

public class RNR_AnimationEvent : MonoBehaviour
{
	public bool	isDisableHud;
	
	// Use this for initialization
	void Start ()
	{
		GlobalData.UIManager.BeginFade(Color.black, 0f, true);
		if (isDisableHud)
			GlobalData.UIManager.HideHUD();
	}
	
	void PlayAnimation(string animationName)
	{
		// Uses this object's legacy Animation component.
		animation.Play(animationName);
	}
}
