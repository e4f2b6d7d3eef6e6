// The options panel prefabs: settings, audio, video, gameplay, controls and keybinds (the PC panels;
// RNROptionsPanelConsoles and RNRControlsMenuPanel are opened by nothing on PC).
using UnityEngine;

public static class OptionsMenus
{
	/// <summary>
	/// Called from Menus.Create with the same GlobalData; each field gets its own newly built panel
	/// object.
	/// </summary>
	public static void Create(GlobalData aGlobalData)
	{
		aGlobalData.SettingsPanel = Settings();
		aGlobalData.OptionsPanelAudio = Audio();
		aGlobalData.OptionsPanelVideo = Video();
		aGlobalData.OptionsPanelGameplay = Gameplay();
		aGlobalData.OptionsPanelControls = Controls();
		aGlobalData.OptionsPanelKeybinds = Keybinds();
	}

	private static GameObject Settings()
	{
		RNRSettingsMenuPanel panel = Build.Panel<RNRSettingsMenuPanel>("Settings", "Audio");
		panel.TitleLabel = Build.Label("Title", panel.gameObject);
		panel.TitleTextID = "MENU_SETTINGS";
		// The title's ID is given literally, while the five item IDs come from their names, e.g.
		// MENU_AUDIO and MENU_BACK.
		Menus.Column(panel, "Audio", "Video", "Gameplay", "Controls", "Back");
		return panel.gameObject;
	}

	private static GameObject Audio()
	{
		RNROptionsAudioMenuPanel panel = Build.Panel<RNROptionsAudioMenuPanel>("AudioOptions", "Master Volume");
		panel.Title = Build.Label("Title", panel.gameObject);
		RNRMenuItem[] items = Menus.Column(panel, "Master Volume", "Music Volume", "SFX Volume", "Reset Defaults", "Back");
		// Sliders attach to the first three items by index, so the names passed to Column must
		// keep the three volumes first; Reset Defaults and Back get none.
		panel.MasterVolumeSlider = Slider(items[0].gameObject);
		panel.MusicVolumeSlider = Slider(items[1].gameObject);
		panel.SFXVolumeSlider = Slider(items[2].gameObject);
		return panel.gameObject;
	}

	/// <summary>
	/// A slider with its handle sliding along it.
	/// </summary>
	private static RNRUISlider Slider(GameObject aParent)
	{
		RNRUISlider slider = Build.Add<RNRUISlider>("Slider", aParent);
		// Handle is the transform of an exSprite built under the slider's own object.
		slider.Handle = Build.Add<exSprite>("Handle", slider.gameObject).transform;
		return slider;
	}

	private static GameObject Video()
	{
		RNROptionsVideoMenuPanel panel = Build.Panel<RNROptionsVideoMenuPanel>("VideoOptions", "Resolution");
		panel.TitleLabel = Build.Label("Title", panel.gameObject);
		panel.TitleTextID = "MENU_VIDEO";
		RNRMenuItem[] items = Menus.Column(panel, "Resolution", "Full Screen", "Apply Changes", "Reset Defaults", "Back");
		// The value label goes under Resolution's item and the "X" check under Full Screen's; both
		// depend on the name order in the Column call above.
		panel.ResolutionLabel = Build.Label("Value", items[0].gameObject);
		panel.FullScreenCheck = Build.Label("Check", items[1].gameObject, "X").gameObject;
		panel.ConfirmChangesID = "CONFIRM_VIDEO_CHANGES";
		return panel.gameObject;
	}

	private static GameObject Gameplay()
	{
		RNROptionsGameplayMenuPanel panel = Build.Panel<RNROptionsGameplayMenuPanel>("GameplayOptions", "Language");
		panel.Title = Build.Label("Title", panel.gameObject);
		RNRMenuItem[] items = Menus.Column(panel, "Language", "Text Speed", "Difficulty", "Back");
		// Items 0 to 2 each get a "Value" label; Back, at index 3, has none.
		panel.LanguageLabel = Build.Label("Value", items[0].gameObject);
		panel.TextSpeedLabel = Build.Label("Value", items[1].gameObject);
		panel.DifficultyLabel = Build.Label("Value", items[2].gameObject);
		panel.SlowTextSpeedID = "MENU_TEXT_SPEED_SLOW";
		panel.NormalTextSpeedID = "MENU_TEXT_SPEED_NORMAL";
		panel.FastTextSpeedID = "MENU_TEXT_SPEED_FAST";
		panel.NormalTextID = "MENU_NORMAL";
		panel.HardTextID = "MENU_HARD";
		return panel.gameObject;
	}

	private static GameObject Controls()
	{
		RNROptionsControlsMenuPanel panel = Build.Panel<RNROptionsControlsMenuPanel>("ControlsOptions", "Keybinds");
		panel.Title = Build.Label("Title", panel.gameObject);
		RNRMenuItem[] items = Menus.Column(panel, "Keybinds", "Gamepad Presets", "Apply Preset", "Restore Defaults", "Back");
		// Column derived MENU_GAMEPAD_PRESETS from the name; this replaces it afterwards with
		// MENU_PRESETS.
		items[1].TextID = "MENU_PRESETS";
		panel.GamepadPresetLabel = Build.Label("Value", items[1].gameObject);
		panel.ConfirmPresetID = "CONFIRM_GAMEPAD_PRESET";
		panel.DefaultsSetID = "CONTROLS_DEFAULTS_SET";
		return panel.gameObject;
	}

	/// <summary>
	/// The keybinds list: no fixed items; the panel fills ScrollParent with a control entry per
	/// cInput action.
	/// </summary>
	private static GameObject Keybinds()
	{
		// An empty item name and no Column call: the panel starts with no fixed items.
		RNROptionsKeybindsMenuPanel panel = Build.Panel<RNROptionsKeybindsMenuPanel>("Keybinds", string.Empty);
		GameObject obj = panel.gameObject;
		panel.Title = Build.Label("Title", obj);
		panel.ScrollParent = Build.Obj("Entries", obj).transform;
		// The scroll slider is built straight under the panel, not under an item.
		panel.ScrollSlider = Slider(obj);
		panel.EntryHighlight = Build.Obj("EntryHighlight", obj).transform;
		panel.ControlEntryPrefab = ControlEntry();
		return obj;
	}

	private static GameObject ControlEntry()
	{
		// Built through EngineHost.CreatePrefab rather than Build.Obj, then handed to the keybinds
		// panel as its entry prefab.
		GameObject obj = EngineHost.CreatePrefab("ControlEntry");
		RNRControlEntry entry = obj.AddComponent<RNRControlEntry>();
		entry.ControlLabel = Build.Label("Action", obj);
		// Both items get only a name, and their sprite fonts become the entry's labels below.
		entry.PrimaryItem = Build.Item("Primary", obj);
		entry.SecondaryItem = Build.Item("Secondary", obj);
		entry.PrimaryLabel = entry.PrimaryItem.SpriteFont;
		entry.SecondaryLabel = entry.SecondaryItem.SpriteFont;
		Build.Row(entry.PrimaryItem, entry.SecondaryItem);
		return obj;
	}
}
