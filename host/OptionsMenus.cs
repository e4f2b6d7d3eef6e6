// The options panel prefabs: settings, audio, video, gameplay, controls and keybinds.
using UnityEngine;

public static class OptionsMenus
{
	public static void Create(GlobalData aGlobalData)
	{
	}
}
