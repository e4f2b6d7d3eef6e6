// The UI manager's HUD parts, built the way their scripts' fields expect.
using UnityEngine;

public static class Hud
{
	public static void Create(RNRUIManager aUIManager)
	{
		GameObject ui = aUIManager.gameObject;
		aUIManager.HUD = Build.Obj("HUD", ui);
		aUIManager.HealthBarManager = Build.Add<RNRHealthBarUIManager>("HealthBars", ui);
		HudParts.Create(aUIManager);
	}
}
