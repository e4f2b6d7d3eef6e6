/*
 * Runs the gameplay options page, which covers language, text speed and, during a game session,
 * difficulty. Left and right cycle the language and text speed. Text speed is saved on every step,
 * but language is only applied when the Language item is clicked. Difficulty clicks flip the
 * hard-mode flag on the active save and mark it as changed. When no player exists, the difficulty
 * item is greyed out, disabled, taken out of up/down navigation and removed from MenuItems.
 */
using UnityEngine;
using System.Collections.Generic;
using EventsDelegatesAndEnums;

/// <summary>
/// Handles interactions with the game options menu, mainly language, text speed and difficulty options.
/// </summary>
public class RNROptionsGameplayMenuPanel : RNRMenuPanel
{
	public exSpriteFont Title;
	public exSpriteFont LanguageLabel;
	public exSpriteFont TextSpeedLabel;
	public exSpriteFont DifficultyLabel;

	public string SlowTextSpeedID = string.Empty;
	public string NormalTextSpeedID = string.Empty;
	public string FastTextSpeedID = string.Empty;
	public string LanguageNameTextID = string.Empty;
	
	public string NormalTextID = string.Empty;
	public string HardTextID = string.Empty;

	private int _languageIndex = 0;
	private int _startLanguageIndex;
	private int _textSpeed = 1;
	private int _startTextSpeed;

	private bool _startIsHardMode;
	private bool _activeDifficulty;
	
	protected override void InitializePanel()
	{
		// The saved speed is read before ChangeTextSpeed(0) below, which wraps it into range and
		// builds the label.
		_textSpeed = RNRSaveDataHandler.GetTextSpeed();
		
		RNRMenuItem langMenu = GetMenuItem("Language");
		langMenu.Clicked += ApplyLanguageChange;
		
		LanguageLabel.text = GlobalData.GetNativeLanguageName(RNRSaveDataHandler.GetGameLanguage());
		LanguageLabel.Commit();
		// The label shows the saved language, but the index to cycle from comes from the language
		// currently in use.
		_languageIndex = (int)GlobalData.GetGameLanguage();

		_startLanguageIndex = _languageIndex;
		
		_startTextSpeed = _textSpeed;
		// A direction of 0 leaves an in-range speed alone, but it still wraps a bad saved value (0
		// becomes 3), saves it and fills the label.
		ChangeTextSpeed(0);
		
		RNRMenuItem diffMenu = GetMenuItem("Difficulty");
		RNRMenuItem textSpeedMenu = GetMenuItem("Text Speed");
		RNRMenuItem backMenu = GetMenuItem("Back");
		
		// A present Player is taken to mean a game session is running, so only then can difficulty
		// be toggled.
		if (GlobalData.Player != null)
		{
			diffMenu.Clicked += ToggleDifficulty;
		
			_startIsHardMode = GlobalData.Instance.ActiveSaveData.IsHardMode;
			_activeDifficulty = _startIsHardMode;
			string label = _startIsHardMode ? HardTextID : NormalTextID;
			DifficultyLabel.text = GlobalData.GetLocalizedString(label);
			DifficultyLabel.Commit();
		}
		else
		{
			// remove difficulty option from the menu if we are outside a game session
			diffMenu.SpriteFont.renderer.material.SetColor("_Multiply", GlobalData.Instance.MenuInactiveMultiply);
			diffMenu.SpriteFont.renderer.material.SetColor("_Screen", GlobalData.Instance.MenuInactiveScreen);
			diffMenu.collider.enabled = false;
			
			// Text Speed and Back are linked to each other, so up and down skip the disabled
			// difficulty item.
			textSpeedMenu.SelectDownItem = backMenu;
			backMenu.SelectUpItem = textSpeedMenu;
			
			MenuItems.Remove(diffMenu);
			
			DifficultyLabel.gameObject.SetActive(false);
		}
		
		backMenu.Clicked += ReturnToPreviousMenu;
	}
	
	private void ApplyLanguageChange(RNRMenuItem aItem)
	{
		// Cycling only changes the label; the language changes only when the item is clicked.
		GlobalData.SetGameLanguage((GameLanguage)_languageIndex);
	}
	
	public override void OnMenuLeft()
	{
		if (SelectedItem.Name == "Language")
		{
			ChangeLanguage(-1);
		}
		else if (SelectedItem.Name == "Text Speed")
		{
			DecrementTextSpeed();
		}
		else
		{
			// Items other than Language and Text Speed fall back to the base panel's left and
			// right handling.
			base.OnMenuLeft();
		}
	}

	public override void OnMenuRight()
	{
		if (SelectedItem.Name == "Language")
		{
			ChangeLanguage(1);
		}
		else if (SelectedItem.Name == "Text Speed")
		{
			IncrementTextSpeed();
		}
		else
		{
			base.OnMenuRight();
		}
	}
	
	private void ChangeLanguage(int aDirection)
	{
		_languageIndex += aDirection;
		// The index wraps within 1 to 5: right from 5 gives 1, left from 1 gives 5, and 0 is never
		// shown.
		if (_languageIndex <= 0)
			_languageIndex = 5;
		else if (_languageIndex > 5)
			_languageIndex = 1;
		
		LanguageLabel.text = GlobalData.GetNativeLanguageName(_languageIndex);
		LanguageLabel.Commit();
	}

	public void IncrementLanguage()
	{
		ChangeLanguage(1);
	}
	
	public void DecrementLanguage()
	{
		ChangeLanguage(-1);
	}
	
	public void IncrementTextSpeed()
	{
		ChangeTextSpeed(1);
	}
	
	public void DecrementTextSpeed()
	{
		ChangeTextSpeed(-1);
	}
	
	private void ChangeTextSpeed(int aDirection)
	{
		// The speed runs 1 for slow, 2 for normal and 3 for fast, and it wraps at both ends (3
		// plus 1 gives 1).
		_textSpeed += aDirection;
		if (_textSpeed <= 0)
			_textSpeed = 3;
		else if (_textSpeed > 3)
			_textSpeed = 1;

		string id = string.Empty;
		if (_textSpeed > 2)
			id = GlobalData.GetLocalizedString(FastTextSpeedID);
		else if (_textSpeed > 1)
			id = GlobalData.GetLocalizedString(NormalTextSpeedID);
		else
			id = GlobalData.GetLocalizedString(SlowTextSpeedID);
		
		// The speed is saved on every step, with no confirmation and no use of _startTextSpeed.
		RNRSaveDataHandler.SetTextSpeed(_textSpeed);
		
		TextSpeedLabel.text = id;
		TextSpeedLabel.Commit();
	}
	
	public void ToggleDifficulty(RNRMenuItem aItem)
	{
		ToggleDifficulty();
	}
	
	public void ToggleDifficulty()
	{
		// The save is changed in place, and WasDifficultyChanged stays true even if the player
		// toggles back to the first setting.
		GlobalData.Instance.ActiveSaveData.IsHardMode = !GlobalData.Instance.ActiveSaveData.IsHardMode;
		GlobalData.Instance.ActiveSaveData.WasDifficultyChanged = true;
		_activeDifficulty = GlobalData.Instance.ActiveSaveData.IsHardMode;
		
		string label = _activeDifficulty ? HardTextID : NormalTextID;
		DifficultyLabel.text = GlobalData.GetLocalizedString(label);
		DifficultyLabel.Commit();
	}
	
	public override void UpdateLocalization()
	{
		Title.text = GlobalData.GetLocalizedString("MENU_SETTINGS_GAMEPLAY");
		Title.Commit();
		
		// The text speed label is rebuilt here from the stored speed, so a language change
		// relabels it in the new language.
		string id = string.Empty;
		if (_textSpeed > 2)
			id = GlobalData.GetLocalizedString(FastTextSpeedID);
		else if (_textSpeed > 1)
			id = GlobalData.GetLocalizedString(NormalTextSpeedID);
		else
			id = GlobalData.GetLocalizedString(SlowTextSpeedID);
		
		TextSpeedLabel.text = id;
		TextSpeedLabel.Commit();
		
		base.UpdateLocalization();
	}
}
