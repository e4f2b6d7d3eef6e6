/*
 * Sends the fade colour, opacity, GUI flag and time set in the inspector to the game manager's
 * fade when messaged.
 */
using UnityEngine;

public class RNRMessagableFader : MonoBehaviour {
		
	public Color FadeColor;
	public float Opacity;
	public float FadeTime;
	public bool isFadeGUI;
	
	public RNRMessagableFader(){}
	
	
	[RNRMessengableAttribute]
	public void FadeScreen()
	{
		RNRGameManager.BeginFade(FadeColor, Opacity, isFadeGUI, FadeTime);
	}

}
