/*
 * Runs the controls options page. It opens the keybinds panel, restores keyboard defaults and
 * cycles a gamepad preset name with left and right input. The chosen preset is only a label in
 * _desiredPreset until the player confirms a dialog, which calls ConfirmApplyPreset on this
 * GameObject. The starting preset comes from the input handler and can only be Xbox 360 or PS3.
 */
using UnityEngine;
using EventsDelegatesAndEnums;

/// <summary>
/// Handles interactions with the game controls options menu, mainly keys/bindings.
/// </summary>
public class RNROptionsControlsMenuPanel : RNRMenuPanel
{
	public exSpriteFont Title;
	public exSpriteFont GamepadPresetLabel;
	public string ConfirmPresetID = string.Empty;
	public string DefaultsSetID = string.Empty;
	
	private const string xbox360Preset = "Xbox 360";
	private const string ps3Preset = "PS3";
	private const string logitechPreset = "Logitech";
	
	/// <summary>
	/// This holds the preset name currently shown in the label, and it must equal one of the three
	/// constants above.
	/// </summary>
	private string _desiredPreset = "Xbox 360";
	
	protected override void InitializePanel()
	{
		RNRMenuItem control = GetMenuItem("Keybinds");
		control.Clicked += OpenKeybindsPanel;
		
		RNRMenuItem restoreMenu = GetMenuItem("Restore Defaults");
		restoreMenu.Clicked += RestoreKeyboardDefaults;
		
		RNRMenuItem applyPreset = GetMenuItem("Apply Preset");
		applyPreset.Clicked += ApplyGamepadPreset;
		
		RNRMenuItem back = GetMenuItem("Back");
		back.Clicked += ClosePanel;
		
		// The handler only reports whether the Xbox 360 preset is active, so Logitech is never the
		// starting choice.
		_desiredPreset = RNRGameManager.Instance.InputHandler.IsXbox360Preset ? xbox360Preset : ps3Preset;
		GamepadPresetLabel.text = _desiredPreset;
		GamepadPresetLabel.Commit();
	}
	
	private void ClosePanel(RNRMenuItem aItem)
	{
		OnMenuCancel();
	}
	
	private void RestoreKeyboardDefaults(RNRMenuItem aItem)
	{
		RNRGameManager.Instance.InputHandler.ResetDefaultInputs();
		// The dialog gets no target object or method, so it just reports that the defaults were
		// restored.
		RNRGameManager.OpenDialogPrompt(string.Empty, DefaultsSetID, null, string.Empty);
	}
	
	private void ApplyGamepadPreset(RNRMenuItem aItem)
	{
		// The method name passed here must match the public ConfirmApplyPreset below, and this
		// GameObject is the object it is looked up on.
		RNRGameManager.OpenDialogPrompt(string.Empty, ConfirmPresetID, gameObject, "ConfirmApplyPreset");
	}
	
	public void ConfirmApplyPreset()
	{
		// Any value other than the Xbox 360 or PS3 names falls through to the Logitech defaults.
		if (_desiredPreset == xbox360Preset)
			RNRGameManager.Instance.InputHandler.ApplyDefaultXbox360Controls();
		else if (_desiredPreset == ps3Preset)
			RNRGameManager.Instance.InputHandler.ApplyDefaultPS3Controls();
		else
			RNRGameManager.Instance.InputHandler.ApplyDefaultLogitechPadControls();
	}
	
	private void OpenKeybindsPanel(RNRMenuItem aItem)
	{
		RNRGameManager.OpenKeybindsOptionsPanel();
	}
	
	public void IncrementPreset()
	{
		ChangeControlsPreset(1);
		
		GamepadPresetLabel.text = _desiredPreset;
		GamepadPresetLabel.Commit();
	}
	
	public void DecrementPreset()
	{
		ChangeControlsPreset(-1);
		
		GamepadPresetLabel.text = _desiredPreset;
		GamepadPresetLabel.Commit();
	}
	
	public override void OnMenuLeft()
	{
		// Left and right only matter on the preset item; on other items they do nothing here.
		if (SelectedItem.Name == "Gamepad Presets")
		{
			DecrementPreset();
		}
	}

	public override void OnMenuRight()
	{
		if (SelectedItem.Name == "Gamepad Presets")
		{
			IncrementPreset();
		}
	}
	
	public override void UpdateLocalization()
	{
		Title.text = GlobalData.GetLocalizedString("MENU_SETTINGS_CONTROLS");
		Title.Commit();
		
		base.UpdateLocalization();
	}
	
	private void ChangeControlsPreset(int aDirection)
	{
		// Forward order is Xbox 360, PS3, Logitech and back to Xbox 360, and a negative direction
		// walks it in reverse. For example, PS3 with -1 gives Xbox 360, and Logitech with +1 gives
		// Xbox 360.
		if (_desiredPreset == xbox360Preset)
			_desiredPreset = aDirection > 0 ? ps3Preset : logitechPreset;
		else if (_desiredPreset == ps3Preset)
			_desiredPreset = aDirection > 0 ? logitechPreset : xbox360Preset;
		else
			_desiredPreset = aDirection > 0 ? xbox360Preset : ps3Preset;
	}
}
