// The menu panel prefabs that GlobalData hands out, built the way their scripts' fields expect.
using UnityEngine;

public static class Menus
{
	/// <summary>
	/// The localization ID of a menu item's label, e.g. "Play Game" is MENU_PLAY_GAME.
	/// </summary>
	public static string TextID(string aName)
	{
		// Upper-cases with the invariant culture, so the ID does not change with the machine's
		// locale, and replaces only spaces, so "Reset Defaults" gives MENU_RESET_DEFAULTS while
		// any other punctuation stays in the ID.
		return "MENU_" + aName.ToUpperInvariant().Replace(' ', '_');
	}

	/// <summary>
	/// Items named aNames in a column, labels localized from their names.
	/// </summary>
	public static RNRMenuItem[] Column(RNRMenuPanel aPanel, params string[] aNames)
	{
		// One item per name, in the order given; with no names the empty array still goes to
		// Build.Column.
		RNRMenuItem[] items = new RNRMenuItem[aNames.Length];
		for (int i = 0; i < aNames.Length; i++)
			items[i] = Build.Item(aNames[i], aPanel.gameObject, TextID(aNames[i]), -40f * i);
		// Build.Column takes the whole array, so it runs only after every item exists.
		Build.Column(items);
		return items;
	}

	public static RNRSpriteFontLayout TextLayout(string aName, GameObject aParent)
	{
		// The layout component goes on the label's own object, not on aParent.
		return Build.Label(aName, aParent).gameObject.AddComponent<RNRSpriteFontLayout>();
	}

	/// <summary>
	/// The main panels and sounds are stored on aGlobalData before the options and game menus are
	/// built with the same object.
	/// </summary>
	public static void Create(GlobalData aGlobalData)
	{
		aGlobalData.MainMenuPanel = MainMenu();
		aGlobalData.SaveSlotPanel = SaveSlots();
		aGlobalData.NewGamePanel = NewGame();
		aGlobalData.PopupDialogPanel = DialogPrompt();
		aGlobalData.SFXMenuUnable = Build.Sound("MenuUnable");
		aGlobalData.SFXMenuSelect = Build.Sound("MenuSelect");
		OptionsMenus.Create(aGlobalData);
		GameMenus.Create(aGlobalData);
	}

	private static GameObject MainMenu()
	{
		// As in the other panels, the second argument names one of the items built right after it.
		RNRMainMenuPanel panel = Build.Panel<RNRMainMenuPanel>("MainMenu", "Play Game");
		Column(panel, "Play Game", "Options", "Quit Game");
		return panel.gameObject;
	}

	private static GameObject SaveSlots()
	{
		RNRSaveSlotMenuPanel panel = Build.Panel<RNRSaveSlotMenuPanel>("SaveSlots", "Slot 1");
		panel.ConfirmCopyTextID = "CONFIRM_COPY";
		panel.ConfirmOverwriteTextID = "CONFIRM_OVERWRITE";
		panel.ConfirmDeleteTextID = "CONFIRM_DELETE";
		// SaveLoadPause has to be set before the next line, which builds LoadingIcon under its
		// object.
		panel.SaveLoadPause = Build.Add<RNRSaveLoadPausePS4>("SaveLoadPause", panel.gameObject);
		panel.SaveLoadPause.LoadingIcon = Build.Add<exSpriteAnimation>("LoadingIcon", panel.SaveLoadPause.gameObject);
		panel.PS4TooltipParent = Build.Obj("PS4Tooltips", panel.gameObject);
		// Three slots, tied to the panel's fields Slot1 to Slot3 below; a different count needs
		// those assignments changed too.
		RNRSaveSlot[] slots = new RNRSaveSlot[3];
		RNRMenuItem[] items = new RNRMenuItem[3];
		for (int i = 0; i < 3; i++)
		{
			// Labels run from "Slot 1" to "Slot 3" with an empty text ID, unlike the IDs Column
			// derives, and the slots step by -100: 0, -100, -200.
			items[i] = Build.Item("Slot " + (i + 1), panel.gameObject, string.Empty, -100f * i);
			GameObject obj = items[i].gameObject;
			RNRSaveSlot slot = obj.AddComponent<RNRSaveSlot>();
			// The slot's title is the item's own sprite font, so the item label and the slot title
			// are one object.
			slot.Title = items[i].SpriteFont;
			slot.PlayTime = Build.Label("PlayTime", obj);
			slot.Souls = Build.Label("Souls", obj);
			slot.DifficultyLabel = Build.Label("Difficulty", obj);
			slot.SoulsIcon = Build.Add<exSprite>("SoulsIcon", obj);
			slot.ShrineMarker = Build.Add<exSprite>("ShrineMarker", obj);
			slot.NewGameTextID = "MENU_NEW_GAME";
			slot.PlayTimeTextID = "MENU_PLAY_TIME";
			slot.WorldMap = Build.Add<RNRWorldMap>("WorldMap", obj);
			slot.WorldMap.Tower = Build.Obj("Tower", slot.WorldMap.gameObject);
			slots[i] = slot;
		}
		Build.Column(items);
		panel.Slot1 = slots[0];
		panel.Slot2 = slots[1];
		panel.Slot3 = slots[2];
		return panel.gameObject;
	}

	private static GameObject NewGame()
	{
		RNRNewGameMenuPanel panel = Build.Panel<RNRNewGameMenuPanel>("NewGame", "Begin Game");
		RNRMenuItem normal = Build.Item("Normal Difficulty", panel.gameObject);
		RNRMenuItem hard = Build.Item("Hard Difficulty", panel.gameObject);
		RNRMenuItem begin = Build.Item("Begin Game", panel.gameObject, "MENU_BEGIN_GAME", -80f);
		Build.Row(normal, hard);
		// Down from either difficulty leads to Begin, but up from Begin always returns to Normal,
		// whichever difficulty was left.
		normal.SelectDownItem = hard.SelectDownItem = begin;
		begin.SelectUpItem = normal;
		panel.NormalButtonLabel = normal.SpriteFont;
		panel.HardButtonLabel = hard.SpriteFont;
		panel.NormalTextID = "MENU_NORMAL";
		panel.HardTextID = "MENU_HARD";
		panel.DifficultyTooltip = TextLayout("DifficultyTooltip", panel.gameObject);
		panel.NormalArt = new Renderer[] { Build.Add<MeshRenderer>("NormalArt", panel.gameObject) };
		panel.HardArt = new Renderer[] { Build.Add<MeshRenderer>("HardArt", panel.gameObject) };
		panel.CutsceneLevel = HostGame.IntroScene;
		return panel.gameObject;
	}

	private static GameObject DialogPrompt()
	{
		RNRDialogPrompt panel = Build.Panel<RNRDialogPrompt>("DialogPrompt", "Yes");
		panel.Background = Build.Add<exSpriteBorder>("Background", panel.gameObject);
		panel.PromptImage = Build.Add<exSprite>("PromptImage", panel.gameObject);
		panel.PromptMessage = TextLayout("PromptMessage", panel.gameObject);
		panel.MenuItemParent = Build.Obj("Buttons", panel.gameObject).transform;
		GameObject buttons = panel.MenuItemParent.gameObject;
		RNRMenuItem yes = Build.Item("Yes", buttons, "MENU_DIALOGUE_YES");
		RNRMenuItem no = Build.Item("No", buttons, "MENU_DIALOGUE_NO");
		// OK is built under the same buttons parent but kept out of the Yes/No row.
		Build.Item("OK", buttons, "MENU_OK");
		Build.Row(yes, no);
		return panel.gameObject;
	}
}
