/*
 * Console options panel that edits volumes, text speed, language, rumble and, while a player
 * exists, difficulty. InitializePanel reads the saved values into the _start fields and builds the
 * controls from them. Left/right and click handlers apply each change live to the music manager or
 * save handler and set _changesMade. Pressing Back with changes starts the SaveChangesAndClose
 * coroutine; cancelling with changes opens a dialog that calls ConfirmChangesAndClose or
 * CancelChangesAndClose by name, and the cancel path writes the _start values back while
 * _isPanelClosing blocks further input.
 */
using UnityEngine;
using System.Collections;

public class RNROptionsPanelConsoles : RNRMenuPanel
{
	// - Fields - //
	
	public exSpriteFont Title;
	
	// Options
	public RNRUISlider MasterVolume;
	public RNRUISlider MusicVolume;
	public RNRUISlider SFXVolume;
	
	public exSpriteFont TextSpeedToggle;
	/// <summary>
	/// Holds 1 for slow, 2 for normal and 3 for fast; ChangeTextSpeed wraps it into that range.
	/// </summary>
	private int _textSpeed = -1;
	public string FastTextSpeedID =  string.Empty;
	public string NormalTextSpeedID = string.Empty;
	public string SlowTextSpeedID = string.Empty;
	
	public string ConfirmChangesID = string.Empty;
	
	public exSpriteFont LanguageToggle;
	public string LanguageNameTextID = string.Empty;
	/// <summary>
	/// Kept within 1 to 5 by ChangeLanguage.
	/// </summary>
	private int _languageIndex = -1;
	
	public GameObject RumbleCheck;
	
	public exSpriteFont DifficultyLabel;
	public string NormalTextID = string.Empty;
	public string HardTextID = string.Empty;
	public string HardToNormalSwapID = "MENU_HARD_NORMAL_SWAP";
	public string NormalToHardSwapID = "MENU_NORMAL_HARD_SWAP";
	private bool _startIsHardMode;
	private bool _activeDifficulty;
	
	// - Private - //
	private float _startMasterVolume = -1;
	private float _startMusicVolume = -1;
	private float _startSFXVolume = -1;
	private int _startTextSpeed = -1;
	private int _startLanguage = -1;
	private bool _startRumble = true;
	
	/// <summary>
	/// Set by any left/right adjustment, rumble toggle or reset; it decides whether leaving needs
	/// saving or a confirmation prompt.
	/// </summary>
	private bool _changesMade;
	/// <summary>
	/// Set once the revert coroutine starts; after that, left, right, cancel and Back presses do
	/// nothing.
	/// </summary>
	private bool _isPanelClosing;
	
	protected override void InitializePanel ()
	{
		base.InitializePanel();
		_startMasterVolume = RNRSaveDataHandler.GetMasterVolume();
		_startMusicVolume = RNRSaveDataHandler.GetMusicVolume();
		_startSFXVolume = RNRSaveDataHandler.GetSFXVolume();
		_startTextSpeed = RNRSaveDataHandler.GetTextSpeed();
		_startLanguage = RNRSaveDataHandler.GetGameLanguage();
		_startRumble = RNRSaveDataHandler.GetGamepadRumble();

		
		// Each volume slider spans 0 to 1 and starts at the saved value.
		MasterVolume.SetupSlider(_startMasterVolume, 0f, 1f, 10);
		MusicVolume.SetupSlider(_startMusicVolume, 0f, 1f, 10);
		SFXVolume.SetupSlider(_startSFXVolume, 0f, 1f, 10);
		
		// Text Speed
		_textSpeed = _startTextSpeed;
		
		// Game Language
		_languageIndex = _startLanguage;
		
		// Zero steps only normalise the saved values and draw their labels; a text speed of -1 or
		// 0 becomes 3, and a language of 0 becomes 5.
		ChangeTextSpeed(0);
		ChangeLanguage(0);
		
		RumbleCheck.SetActive(_startRumble);
		
		// Menu item events
		
		RNRMenuItem rumbleItem = GetMenuItem("Rumble");
		rumbleItem.Clicked += ToggleRumble;
		
		RNRMenuItem resetItem = GetMenuItem("Reset");
		resetItem.Clicked += RestoreDefaultSettings;
		
		RNRMenuItem backItem = GetMenuItem("Back");
		backItem.Clicked += ApplyChangesAndClose;


		// Difficulty Swap
		
		RNRMenuItem difficultyItem = GetMenuItem("Difficulty");
		// Difficulty is editable only with a player present; otherwise the item is greyed through
		// material colours, made unclickable, removed from navigation with rumble and reset linked
		// to each other, and its label is hidden.
		if (GlobalData.Player != null)
		{
			difficultyItem.Clicked += ToggleDifficulty;
			
			_startIsHardMode = GlobalData.Instance.ActiveSaveData.IsHardMode;
			_activeDifficulty = _startIsHardMode;
			
			string displayText = _startIsHardMode ? HardTextID : NormalTextID;
			DifficultyLabel.text = GlobalData.GetLocalizedString(displayText);
		
			DifficultyLabel.Commit();
		}
		else 
		{
			difficultyItem.SpriteFont.renderer.material.SetColor("_Multiply", GlobalData.Instance.MenuInactiveMultiply);
			difficultyItem.SpriteFont.renderer.material.SetColor("_Screen", GlobalData.Instance.MenuInactiveScreen);
			
			difficultyItem.collider.enabled = false;
			rumbleItem.SelectDownItem = resetItem;
			resetItem.SelectUpItem = rumbleItem;
			MenuItems.Remove(difficultyItem);
			DifficultyLabel.gameObject.SetActive(false);
		}
		

	}
	
	public override void UpdateLocalization ()
	{
		string textSpeed = string.Empty;
		// Uses the same thresholds as ChangeTextSpeed, so the label is rebuilt in the new
		// language.
		if (_textSpeed > 2)
		{
			textSpeed = GlobalData.GetLocalizedString(FastTextSpeedID);
		}
		else if (_textSpeed > 1)
		{
			textSpeed = GlobalData.GetLocalizedString(NormalTextSpeedID);
		}
		else 
		{
			textSpeed = GlobalData.GetLocalizedString(SlowTextSpeedID);
		}
		TextSpeedToggle.text = textSpeed;
		TextSpeedToggle.Commit();
	
		base.UpdateLocalization();
	}
	
	private void RestoreDefaultSettings (RNRMenuItem aItem)
	{
		RNRMusicManager.Instance.SetMasterVolume(1f);
		MasterVolume.CurrentValue = 1f;
		// Start values are overwritten too, so a later cancel revert keeps these defaults instead
		// of the old volumes.
		_startMasterVolume = 1f;
		RNRMusicManager.Instance.SetMusicVolume(1f);
		MusicVolume.CurrentValue = 1f;
		_startMusicVolume = 1f;
		RNRMusicManager.Instance.SetSFXVolume(1f);
		SFXVolume.CurrentValue = 1f;
		_startSFXVolume = 1f;
		// Language is applied globally at once, whereas ChangeLanguage only moves the index and
		// label.
		_languageIndex = RNRSaveDataHandler.GetBestSystemLanguage();
		GlobalData.SetGameLanguage((EventsDelegatesAndEnums.GameLanguage)_languageIndex);
		
		// Saves the current text speed unchanged; the ChangeTextSpeed(0) that follows only
		// refreshes its label.
		RNRSaveDataHandler.SetTextSpeed(_textSpeed);
		ChangeLanguage(0);
		ChangeTextSpeed(0);
		_changesMade = true;
	}
	
	public void ConfirmChangesAndClose ()
	{
		// Runs the SaveChangesAndClose coroutine on this component by name; this method is one of
		// the two dialog callbacks named in OnMenuCancel.
		StartCoroutine("SaveChangesAndClose");
	}
	
	public void CancelChangesAndClose ()
	{
		StartCoroutine("CloseAfterCurrentFrame");
	}
	
	private void ApplyChangesAndClose (RNRMenuItem aItem)
	{
		// Ignores Back once a revert close is under way; without changes the panel closes with
		// nothing to save.
		if (_isPanelClosing) return;
		
		if (_changesMade)
		{
			StartCoroutine("SaveChangesAndClose");
		}
		else 
		{
			ClosePanel();
		}
	}
	
	public override void ClosePanel ()
	{

		base.ClosePanel();
	}
	
	private IEnumerator CloseAfterCurrentFrame ()
	{
		// The flag is set before yielding, so input during the rest of this frame is already
		// ignored.
		_isPanelClosing = true;
		yield return new WaitForEndOfFrame();
		// revert any changes made
		RNRMusicManager.Instance.SetMasterVolume(_startMasterVolume);
		RNRMusicManager.Instance.SetMusicVolume(_startMusicVolume);
		RNRMusicManager.Instance.SetSFXVolume(_startSFXVolume);
		RNRSaveDataHandler.SetTextSpeed(_startTextSpeed);
		RNRSaveDataHandler.SetGamepadRumble(_startRumble);
		
		
		ClosePanel();
	}
	
	
	public override void OnMenuLeft()
	{
		if (_isPanelClosing) return;
		
		// Actions dispatch on the selected item's Name; each volume step is pushed to the music
		// manager at once.
		if (SelectedItem.Name == "Master Volume")
		{
			MasterVolume.DecreaseByIncrement();
			RNRMusicManager.Instance.SetMasterVolume(MasterVolume.CurrentValue);
			_changesMade = true;
		}
		else if (SelectedItem.Name == "Music Volume")
		{
			MusicVolume.DecreaseByIncrement();
			RNRMusicManager.Instance.SetMusicVolume(MusicVolume.CurrentValue);
			_changesMade = true;
		}
		else if (SelectedItem.Name == "SFX Volume")
		{
			SFXVolume.DecreaseByIncrement();
			RNRMusicManager.Instance.SetSFXVolume(SFXVolume.CurrentValue);
			_changesMade = true;
		}
		else if (SelectedItem.Name == "Text Speed")
		{
			// Text speed and language wrap around at both ends rather than stopping.
			ChangeTextSpeed(-1);
			_changesMade = true;
		}
		else if (SelectedItem.Name == "Language")
		{
			ChangeLanguage(-1);
			_changesMade = true;
		}
	}
	
	public override void OnMenuRight()
	{
		if (_isPanelClosing) return;
		
		if (SelectedItem.Name == "Master Volume")
		{
			MasterVolume.IncreaseByIncrement();
			RNRMusicManager.Instance.SetMasterVolume(MasterVolume.CurrentValue);
			_changesMade = true;
		}
		else if (SelectedItem.Name == "Music Volume")
		{
			MusicVolume.IncreaseByIncrement();
			RNRMusicManager.Instance.SetMusicVolume(MusicVolume.CurrentValue);
			_changesMade = true;
		}
		else if (SelectedItem.Name == "SFX Volume")
		{
			SFXVolume.IncreaseByIncrement();
			RNRMusicManager.Instance.SetSFXVolume(SFXVolume.CurrentValue);
			_changesMade = true;
		}
		else if (SelectedItem.Name == "Text Speed")
		{
			ChangeTextSpeed(1);
			_changesMade = true;
		}
		else if (SelectedItem.Name == "Language")
		{
			ChangeLanguage(1);
			_changesMade = true;
		}
		else if (SelectedItem.Name == "Difficulty")
		{
		}
	}
	
	public override void OnMenuCancel()
	{
		if (_isPanelClosing) return;
		
		if (_changesMade)
		{
			// With changes pending, a dialog asks whether to keep them; its two answers are the
			// method names passed here together with this gameObject.
			RNRGameManager.OpenDialogPrompt(string.Empty,
											ConfirmChangesID,
											gameObject,
											"ConfirmChangesAndClose",
											"CancelChangesAndClose");
		}
		else 
		{
			base.OnMenuCancel();
		}
	}
	
	private void ChangeTextSpeed (int aDirection)
	{
		// Wraps within 1 to 3: 3 + 1 gives 4, which becomes 1, and 1 - 1 gives 0, which becomes 3.
		_textSpeed += aDirection;
		if (_textSpeed <= 0)
		{
			_textSpeed = 3;
		}
		else if (_textSpeed > 3)
		{
			_textSpeed = 1;
		}
	
		string textSpeed = string.Empty;
		if (_textSpeed > 2)
		{
			textSpeed = GlobalData.GetLocalizedString(FastTextSpeedID);
		}
		else if (_textSpeed > 1)
		{
			textSpeed = GlobalData.GetLocalizedString(NormalTextSpeedID);
		}
		else 
		{
			textSpeed = GlobalData.GetLocalizedString(SlowTextSpeedID);
		}
		
		
		// Saved immediately; a cancel revert restores _startTextSpeed.
		RNRSaveDataHandler.SetTextSpeed(_textSpeed);
	
		TextSpeedToggle.text = textSpeed;
		TextSpeedToggle.Commit();
	}
	
	private void ChangeLanguage (int aDirection)
	{
		_languageIndex += aDirection;
		if (_languageIndex <= 0)
		{
			// Wraps within 1 to 5 the same way; the label shows the native name for that index.
			_languageIndex = 5;
		}
		else if (_languageIndex > 5)
		{
			_languageIndex = 1;
		}
	
		LanguageToggle.text = GlobalData.GetNativeLanguageName(_languageIndex);
		LanguageToggle.Commit();
	}
	
	public void ToggleRumble (RNRMenuItem aItem)
	{
		ToggleRumble();
		_changesMade = true;
	}
	
	public void ToggleRumble ()
	{
		if (RumbleCheck.activeSelf)
		{
			RumbleCheck.SetActive(false);
		}
		else 
		{
			RumbleCheck.SetActive(true);
		}
		// The check mark's visibility is the stored setting, written on each toggle.
		RNRSaveDataHandler.SetGamepadRumble(RumbleCheck.activeSelf);
	}
	
	public void SelectRumble ()
	{
		SelectMenuItem(GetMenuItem("Rumble"));
	}
	
	public void ToggleDifficulty (RNRMenuItem aItem)
	{
		ToggleDifficulty();
	}
	
	public void ToggleDifficulty ()
	{
		// Flips the save's difficulty at once and marks it changed; this does not set
		// _changesMade.
		GlobalData.Instance.ActiveSaveData.IsHardMode = !GlobalData.Instance.ActiveSaveData.IsHardMode;
		GlobalData.Instance.ActiveSaveData.WasDifficultyChanged = true;
		
		_activeDifficulty = GlobalData.Instance.ActiveSaveData.IsHardMode;
		
		string displayText = _activeDifficulty ? HardTextID : NormalTextID;
		
		DifficultyLabel.text = GlobalData.GetLocalizedString(displayText);
		DifficultyLabel.Commit();
	}
	
	public void ConfirmDifficultyChange ()
	{
		// Performs the same steps as ToggleDifficulty.
		GlobalData.Instance.ActiveSaveData.IsHardMode = !GlobalData.Instance.ActiveSaveData.IsHardMode;
		GlobalData.Instance.ActiveSaveData.WasDifficultyChanged = true;
		_activeDifficulty = GlobalData.Instance.ActiveSaveData.IsHardMode;

		string displayText = _activeDifficulty ? HardTextID : NormalTextID;
		DifficultyLabel.text = GlobalData.GetLocalizedString(displayText);
		DifficultyLabel.Commit();
	}
	
	private void ResetDefaults ()
	{
		MasterVolume.CurrentValue = 1f;
		RNRMusicManager.Instance.SetMasterVolume(1f);
		
		MusicVolume.CurrentValue = 1f;
		RNRMusicManager.Instance.SetMusicVolume(1f);
		
		SFXVolume.CurrentValue = 1f;
		RNRMusicManager.Instance.SetSFXVolume(1f);
		
		// Each value is seeded one below its target so the call lands on it: text speed 1 + 1
		// gives 2 (normal), and language 0 + 1 gives 1.
		_textSpeed = 1;
		ChangeTextSpeed(1);
		
		_languageIndex = 0;
		ChangeLanguage(1);
	}
}
