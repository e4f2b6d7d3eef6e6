using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the host does, on a fresh engine and an empty PlayerPrefs folder.
/// </summary>
public static class Game
{
	public static string PrefsDir;

	public static void Start(bool aKeepPrefs = false)
	{
		if (!aKeepPrefs || PrefsDir == null)
		{
			PrefsDir = Path.Combine(Path.GetTempPath(), "rnr-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(PrefsDir);
		}
		Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", PrefsDir);
		EngineHost.Reset();
		HostGame.Start();
		EngineHost.RunFrames(10);
	}

	public static void Frames(int aCount) { EngineHost.RunFrames(aCount); }

	public static void Press(params KeyCode[] aKeys)
	{
		foreach (KeyCode key in aKeys)
			Program.Press(key);
	}

	public static RNRMenuPanel Panel { get { return RNRGameManager.ActiveMenuPanel; } }

	public static string Selected { get { return Panel.SelectedItem.Name; } }

	/// <summary>
	/// Moves the selection down until aName is selected, then confirms it.
	/// </summary>
	public static void Choose(string aName)
	{
		for (int i = 0; i < 20 && Selected != aName; i++)
			Press(KeyCode.DownArrow);
		Assert(Selected == aName, "cannot select " + aName + " in " + Panel.PanelName);
		Press(KeyCode.Return);
		Frames(5);
	}

	private static void Assert(bool aCondition, string aMessage)
	{
		if (!aCondition)
			throw new Xunit.Sdk.XunitException(aMessage);
	}
}
