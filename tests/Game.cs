using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
		ResetStatics();
		HostGame.Start();
		EngineHost.RunFrames(10);
	}

	private static Dictionary<FieldInfo, object> _initialStatics;

	/// <summary>
	/// What a new process starts with: the game's and the plugins' static fields get back the values
	/// they had before the first start (collections and arrays as copies).
	/// </summary>
	private static void ResetStatics()
	{
		if (_initialStatics == null)
		{
			_initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Assembly assembly in new Assembly[] { typeof(GlobalData).Assembly, typeof(cInput).Assembly })
				foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsLiteral && !field.IsInitOnly)
							_initialStatics[field] = Copy(field.GetValue(null));
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> initial in _initialStatics)
			initial.Key.SetValue(null, Copy(initial.Value));
	}

	private static object Copy(object aValue)
	{
		if (aValue is Array)
			return ((Array)aValue).Clone();
		if (aValue is System.Collections.ICollection)
			return Activator.CreateInstance(aValue.GetType(), aValue);
		return aValue;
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

	public static void Hold(KeyCode aKey, int aFrames)
	{
		EngineHost.SetKey(aKey, true);
		Frames(aFrames);
		EngineHost.SetKey(aKey, false);
		Frames(2);
	}

	public static void FramesUntil(Func<bool> aCondition, int aMaxFrames = 1200)
	{
		for (int i = 0; i < aMaxFrames && !aCondition(); i++)
			Frames(1);
		Assert(aCondition(), "condition not reached in " + aMaxFrames + " frames");
	}

	/// <summary>
	/// A new game from the main menu, with the intro skipped: the player stands in the first zone
	/// and takes input.
	/// </summary>
	public static RNRPlayer NewGame()
	{
		Start();
		Choose("Play Game");
		Choose("Slot 1");
		Choose("Begin Game");
		FramesUntil(() => Application.loadedLevelName == HostGame.IntroScene && RNRGameManager.IsAllowInput);
		Press(KeyCode.Escape);
		FramesUntil(() => Panel != null && Panel.SelectedItem != null);
		Choose("Yes");
		FramesUntil(() => Application.loadedLevelName == HostGame.FirstZone && GlobalData.Player != null && RNRGameManager.IsAllowInput);
		return GlobalData.Player;
	}

	/// <summary>
	/// A game loaded from slot 1 after a restart, its save being aSave: the player stands in the
	/// save's zone.
	/// </summary>
	public static RNRPlayer LoadSave(RNRGameSave aSave)
	{
		Start();
		RNRSaveDataHandler.CopyDataToSlot(aSave, 1);
		Start(true);
		Choose("Play Game");
		Press(KeyCode.Return);
		FramesUntil(() => Application.loadedLevelName == aSave.CurrentZoneName && GlobalData.Player != null && RNRGameManager.IsAllowInput);
		return GlobalData.Player;
	}

	private static void Assert(bool aCondition, string aMessage)
	{
		if (!aCondition)
			throw new Xunit.Sdk.XunitException(aMessage);
	}
}
