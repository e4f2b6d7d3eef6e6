/*
 * Walks the options menus from the main menu with simulated key presses and checks that audio,
 * text speed, language, resolution and key-binding changes take effect. The volume, text speed and
 * keybind tests then call Game.Start(true), which keeps the PlayerPrefs folder through the
 * restart. They then check that the saved value is read back.
 */
using UnityEngine;
using Xunit;

public class OptionsTests
{
	/// <summary>
	/// From the main menu, chooses Options then each of aPath.
	/// </summary>
	private static void Open(params string[] aPath)
	{
		Game.Choose("Options");
		foreach (string name in aPath)
			Game.Choose(name);
	}

	[Fact]
	public void AudioVolumeStaysInBoundsAndPersistsAfterRestart()
	{
		Game.Start();
		Open("Audio");
		Assert.Equal("Master Volume", Game.Selected);
		// Holding D for 30 frames pushes the volume to its top value of 1. Holding A as long only
		// brings it back to between 0.4 and 0.6, and AudioListener.volume must hold that same
		// value.
		Game.Hold(KeyCode.D, 30);
		Assert.Equal(1f, RNRSaveDataHandler.GetMasterVolume());
		Game.Hold(KeyCode.A, 30);
		float volume = RNRSaveDataHandler.GetMasterVolume();
		Assert.InRange(volume, 0.4f, 0.6f);
		Assert.Equal(volume, AudioListener.volume);
		Game.Press(KeyCode.Escape);

		Game.Start(true);
		Open("Audio");
		Assert.Equal(volume, ((RNROptionsAudioMenuPanel)Game.Panel).MasterVolumeSlider.CurrentValue);
	}

	[Fact]
	public void TextSpeedPersistsAfterRestart()
	{
		Game.Start();
		Open("Gameplay");
		// The first item is the language, so Down reaches the text speed and Right steps it to
		// Fast. GetTextSpeed reports Fast as 3 after the restart.
		Game.Press(KeyCode.DownArrow, KeyCode.RightArrow);
		Assert.Equal("Fast", ((RNROptionsGameplayMenuPanel)Game.Panel).TextSpeedLabel.text);

		Game.Start(true);
		Assert.Equal(3, RNRSaveDataHandler.GetTextSpeed());
		Open("Gameplay");
		Assert.Equal("Fast", ((RNROptionsGameplayMenuPanel)Game.Panel).TextSpeedLabel.text);
	}

	[Fact]
	public void LanguageChangeLocalizesStringsAndMenuLabels()
	{
		Game.Start();
		Open("Gameplay");
		RNRMenuPanel panel = Game.Panel;
		// Right only changes the language label. The localized strings switch to French once
		// Return applies the choice.
		Game.Press(KeyCode.RightArrow);
		Assert.Equal("Français", ((RNROptionsGameplayMenuPanel)panel).LanguageLabel.text);
		Assert.Equal("Back", GlobalData.GetLocalizedString("MENU_BACK"));

		Game.Press(KeyCode.Return);
		Assert.Equal("Retour", GlobalData.GetLocalizedString("MENU_BACK"));
		Assert.Equal("Retour", panel.GetMenuItem("Back").SpriteFont.text);
		Assert.Equal("Langue", panel.GetMenuItem("Language").SpriteFont.text);
	}

	[Fact]
	public void VideoResolutionChangeIsAppliedWhenConfirmedOnClose()
	{
		Game.Start();
		Open("Video");
		int width = Screen.width;
		int height = Screen.height;
		// Right only picks a resolution label, and Screen.width stays the same. Escape raises the
		// confirm prompt, and Return applies the chosen size and goes back to Settings. The
		// closing SetResolution restores the size the test started with.
		Game.Press(KeyCode.RightArrow);
		string chosen = ((RNROptionsVideoMenuPanel)Game.Panel).ResolutionLabel.text;
		Assert.Equal(width, Screen.width);

		Game.Press(KeyCode.Escape);
		Assert.Equal("DialogPrompt", Game.Panel.PanelName);
		Game.Press(KeyCode.Return);
		Game.Frames(5);
		Assert.Equal("Settings", Game.Panel.PanelName);
		Assert.NotEqual(width, Screen.width);
		Assert.Equal(chosen, Screen.width + "x" + Screen.height);
		Screen.SetResolution(width, height, false);
	}

	[Fact]
	public void KeyRebindIsReadByInputHandlerAfterRestart()
	{
		Game.Start();
		Open("Controls", "Keybinds");
		// Six Down presses reach the action bound to Space. After Return, the next key, F, becomes
		// its binding. After the restart, Space no longer counts as interact and F does.
		for (int i = 0; i < 6; i++)
			Game.Press(KeyCode.DownArrow);
		Assert.Equal("Space", Game.Panel.SelectedItem.SpriteFont.text);
		Game.Press(KeyCode.Return);
		Game.Press(KeyCode.F);
		Game.Frames(40);
		Assert.Equal("F", Game.Panel.SelectedItem.SpriteFont.text);
		Game.Press(KeyCode.Escape);
		Assert.Equal("ControlsOptions", Game.Panel.PanelName);

		Game.Start(true);
		EngineHost.SetKey(KeyCode.Space, true);
		Game.Frames(1);
		Assert.False(RNRInputHandler.GetInteractButtonDown());
		EngineHost.SetKey(KeyCode.F, true);
		Game.Frames(1);
		Assert.True(RNRInputHandler.GetInteractButtonDown());
	}
}
