// The start: a console program that plays Unity's part. It builds the first scene and runs frames,
// driven by commands typed one a line on standard input (see README).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Program
{
	private static readonly Dictionary<string, KeyCode> KeyAliases = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
	{
		{ "enter", KeyCode.Return }, { "esc", KeyCode.Escape }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow },
		{ "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "console", KeyCode.BackQuote }, { "del", KeyCode.Delete },
	};

	public static int Main(string[] aArgs)
	{
		HostGame.Start();
		EngineHost.RunFrames(10);
		Console.WriteLine("ready: type help for the commands");
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Run(line.Trim()))
				break;
		}
		return 0;
	}

	/// <summary>
	/// Runs one command; false when it asks to quit.
	/// </summary>
	public static bool Run(string aLine)
	{
		string[] words = aLine.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0].ToLowerInvariant())
		{
			case "press":
				foreach (string key in rest.Split(' ', StringSplitOptions.RemoveEmptyEntries))
					Press(ParseKey(key));
				break;
			case "hold": EngineHost.SetKey(ParseKey(rest), true); EngineHost.Step(); break;
			case "release": EngineHost.SetKey(ParseKey(rest), false); EngineHost.Step(); break;
			case "frames": EngineHost.RunFrames(rest == string.Empty ? 1 : int.Parse(rest)); break;
			case "wait": EngineHost.RunFrames((int)Math.Ceiling(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) * 60f)); break;
			case "console": TypeConsole(rest); break;
			case "mouse": string[] xy = rest.Split(' '); EngineHost.SetMouse(float.Parse(xy[0]), float.Parse(xy[1])); break;
			case "look": Console.Write(Look()); break;
			case "quit": return false;
			case "help":
				Console.WriteLine("press KEY [KEY...] | hold KEY | release KEY | frames N | wait SECONDS | console TEXT | mouse X Y | look | quit");
				Console.WriteLine("KEY: a Unity KeyCode name (W, Space, Return, Escape, UpArrow, Alpha1, F1...) or enter, esc, up, down, left, right, console, del");
				break;
			default: Console.WriteLine("unknown command: " + words[0] + " (type help)"); break;
		}
		return !EngineHost.QuitRequested;
	}

	public static KeyCode ParseKey(string aName)
	{
		KeyCode key;
		if (KeyAliases.TryGetValue(aName, out key) || Enum.TryParse(aName, true, out key))
			return key;
		throw new ArgumentException("unknown key: " + aName);
	}

	/// <summary>
	/// Down for one frame, up the next.
	/// </summary>
	public static void Press(KeyCode aKey)
	{
		EngineHost.SetKey(aKey, true);
		EngineHost.Step();
		EngineHost.SetKey(aKey, false);
		EngineHost.Step();
	}

	/// <summary>
	/// Opens the debug console if it is closed, types the line and enters it.
	/// </summary>
	public static void TypeConsole(string aText)
	{
		if (GlobalData.DebugConsole == null)
		{
			Console.WriteLine("no debug console");
			return;
		}
		if (!GlobalData.DebugConsole.IsConsoleOpen)
			Press(KeyCode.BackQuote);
		EngineHost.SetInputString(aText);
		EngineHost.Step();
		Press(KeyCode.Return);
	}

	/// <summary>
	/// What is on screen: the scene, the open panels with their items (the selected one marked)
	/// and texts, and the HUD's health, mana and souls.
	/// </summary>
	public static string Look()
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine("scene: " + Application.loadedLevelName);
		if (RNRGameManager.Instance != null)
		{
			foreach (RNRMenuPanel panel in RNRGameManager.OpenMenuPanels)
			{
				text.AppendLine("panel: " + panel.PanelName + (panel == RNRGameManager.ActiveMenuPanel ? " (active)" : string.Empty));
				foreach (RNRMenuItem item in panel.MenuItems)
				{
					if (item == null || !item.gameObject.activeInHierarchy)
						continue;
					text.AppendLine((item == panel.SelectedItem ? "  > " : "    ") + item.Name + Texts(item.gameObject, null));
				}
				string others = Texts(panel.gameObject, typeof(RNRMenuItem));
				if (others != string.Empty)
					text.AppendLine("    texts:" + others);
			}
		}
		RNRPlayer player = GlobalData.Player;
		if (player != null)
		{
			text.AppendLine("player: position " + player.transform.position + ", health " + player.Health + "/" + player.MaxHealth + ", mana " + player.Mana + ", souls " + player.Inventory.SoulCount);
		}
		return text.ToString();
	}

	/// <summary>
	/// The active sprite fonts' texts under aRoot, skipping those under an aSkip component below
	/// the root.
	/// </summary>
	private static string Texts(GameObject aRoot, Type aSkip)
	{
		StringBuilder text = new StringBuilder();
		foreach (exSpriteFont font in aRoot.GetComponentsInChildren<exSpriteFont>())
		{
			if (string.IsNullOrEmpty(font.text) || !font.enabled)
				continue;
			if (aSkip != null && IsUnder(font.transform, aRoot.transform, aSkip))
				continue;
			text.Append(" | " + font.text.Replace("\n", " "));
		}
		return text.ToString();
	}

	private static bool IsUnder(Transform aChild, Transform aRoot, Type aType)
	{
		for (Transform t = aChild; t != null && t != aRoot; t = t.parent)
			if (t.GetComponent(aType) != null)
				return true;
		return false;
	}
}
