/*
 * Runs the audio options page, which has sliders for master, music and effects volume. Each slider
 * starts from the saved value and passes its new value to the music manager whenever it changes.
 * Reset Defaults only sets the slider values. While a volume item is selected, holding horizontal
 * input nudges that slider by an amount scaled by frame time.
 */
using UnityEngine;

/// <summary>
/// Handles the audio options menu.
/// </summary>
public class RNROptionsAudioMenuPanel : RNRMenuPanel
{
	public exSpriteFont Title;
	public RNRUISlider MasterVolumeSlider;
	public RNRUISlider MusicVolumeSlider;
	public RNRUISlider SFXVolumeSlider;
	
	/// <summary>
	/// A multiplier on how fast held input moves a slider, in slider units per second at full stick
	/// deflection.
	/// </summary>
	public float VolumeChangeSpeed = 1.0f;
	
	protected override void InitializePanel()
	{
		// Get the saved audio values.
		MasterVolumeSlider.SetupSlider(RNRSaveDataHandler.GetMasterVolume(), 0.0f, 1.0f, 20);
		// Every slider covers the range 0 to 1, which is the value later handed to the music
		// manager.
		MasterVolumeSlider.ValueChanged += UpdateMasterVolume;
		
		MusicVolumeSlider.SetupSlider(RNRSaveDataHandler.GetMusicVolume(), 0.0f, 1.0f, 20);
		MusicVolumeSlider.ValueChanged += UpdateMusicVolume;
		
		SFXVolumeSlider.SetupSlider(RNRSaveDataHandler.GetSFXVolume(), 0.0f, 1.0f, 20);
		SFXVolumeSlider.ValueChanged += UpdateSFXVolume;
		
		RNRMenuItem restoreMenu = GetMenuItem("Reset Defaults");
		restoreMenu.Clicked += RestoreAudioDefaults;
		
		RNRMenuItem back = GetMenuItem("Back");
		back.Clicked += ReturnToPreviousMenu;
	}
	
	// Restore default audio values.
	private void RestoreAudioDefaults(RNRMenuItem aItem)
	{
		// The defaults are full master and effects volume, with music at 0.8.
		MasterVolumeSlider.CurrentValue = 1.0f;
		MusicVolumeSlider.CurrentValue = 0.8f;
		SFXVolumeSlider.CurrentValue = 1.0f;
	}
	
	#region Handle Audio
	
	private void UpdateMasterVolume()
	{
		RNRMusicManager.Instance.SetMasterVolume(MasterVolumeSlider.CurrentValue);
	}
	
	private void UpdateMusicVolume()
	{
		RNRMusicManager.Instance.SetMusicVolume(MusicVolumeSlider.CurrentValue);
	}
	
	private void UpdateSFXVolume()
	{
		RNRMusicManager.Instance.SetSFXVolume(SFXVolumeSlider.CurrentValue);
	}
	
	#endregion
	
	public override void HandleCustomInput()
	{
		// Only the horizontal axis is read, and its sign decides whether the volume goes up or
		// down.
		float movement = RNRInputHandler.GetMovement().x;
		
		// Stick input below 0.2 in either direction is treated as no input.
		if (Mathf.Abs(movement) < 0.2f)
			return;
		
		if (Mathf.Abs(movement) > 0.1f)
		{
			// Unscaled time keeps this working when the game's time scale is changed. For example,
			// full right input over a 0.016 s frame at speed 1 adds 0.016, so the whole 0 to 1
			// range takes about one second.
			float unscaledDelta = movement * GameTimer.DeltaTimeUnscaled * VolumeChangeSpeed;
			
			// The slider is chosen by the selected item's name, so other items such as Back ignore
			// the movement.
			if (SelectedItem.Name == "Master Volume")
				MasterVolumeSlider.IncreaseByAmount(unscaledDelta);
			else if (SelectedItem.Name == "Music Volume")
				MusicVolumeSlider.IncreaseByAmount(unscaledDelta);
			else if (SelectedItem.Name == "SFX Volume")
				SFXVolumeSlider.IncreaseByAmount(unscaledDelta);
		}
	}
	
	public override void UpdateLocalization()
	{
		Title.text = GlobalData.GetLocalizedString("MENU_SETTINGS_AUDIO");
		Title.Commit();
		
		base.UpdateLocalization();
	}
}
