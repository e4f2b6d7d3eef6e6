// The HUD parts under the UI manager.
using UnityEngine;

public static class HudParts
{
	public static void Create(RNRUIManager aUIManager)
	{
	}
}
