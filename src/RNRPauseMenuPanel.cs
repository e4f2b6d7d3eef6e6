/*
 * Runs the in-game pause menu: it dims the screen on open, clears the dim and resumes on cancel,
 * and offers settings, quit to desktop and quit to main menu. Quitting to the main menu happens in
 * two stages. ConfirmMainMenuQuit saves and starts a full fade, then LoadMainMenu runs from the
 * fade-reached event to tear down and load the menu scene.
 */
using UnityEngine;

public class RNRPauseMenuPanel : RNRMenuPanel
{	
	public float MainMenuFadeSpeed = 2.0f;
	
	public string MainMenuConfirmID = "CONFIRM_QUIT_MENU";
	
	/// <summary>
	/// Cancels that arrive before this panel's first Update are ignored. Update clears the flag
	/// before it calls base.Update.
	/// </summary>
	private bool _isFirstFrame = true;
	
	protected override void InitializePanel()
	{
		RNRGameManager.BeginFade(Color.black, RNRGameManager.Instance.PauseFadeOpacity, false);
		
		GetMenuItem("Resume").Clicked += ResumeGame;
		GetMenuItem("Settings").Clicked += OpenSettingsPanel;
		GetMenuItem("Quit Menu").Clicked += QuitToMainMenu;
		GetMenuItem("Quit Desktop").Clicked += QuitToDesktop;
		
		_isFirstFrame = true;
	}
	
	private void ResumeGame(RNRMenuItem aItem)
	{
		OnMenuCancel();
	}
	
	private void OpenSettingsPanel(RNRMenuItem aItem)
	{
		RNRGameManager.OpenSettingsMenu();
	}
	
	private void QuitToMainMenu(RNRMenuItem aItem)
	{
		RNRGameManager.OpenDialogPrompt( string.Empty, MainMenuConfirmID, gameObject, "ConfirmMainMenuQuit");
	}
	
	private void QuitToDesktop(RNRMenuItem aItem)
	{
		// Autosaves first because the application exits straight after.
		RNRSaveDataHandler.AutoSaveGame();
		Application.Quit();
	}
	
	public override void HandleCustomInput()
	{
		if(RNRInputHandler.GetPauseButtonUp())
		{
			OnMenuCancel();
		}
	}
	
	protected override void Update()
	{
		if (_isFirstFrame)
		{
			_isFirstFrame = false;	
		}
	
		base.Update();
	}
	
	public override void OnMenuCancel()
	{
		if (_isFirstFrame)
		{
			return;	
		}
		
		RNRGameManager.BeginFade(Color.black, 0f, false);
		base.OnMenuCancel();
	}
	
	private void LoadMainMenu()
	{
		RNRMusicManager.Instance.SetCurrentMusic(string.Empty, false, false);

		// Unsubscribes at once so that a later fade-reached event does not run this teardown
		// again.
		GlobalData.UIManager.DesiredFadeReached -= LoadMainMenu;
		
		GlobalData.GameCamera.Camera.enabled = false;
		
		// Restores normal time before the scene changes.
		Time.timeScale = 1.0f;
		
		if (RenderTexture.active != null)
		{
			RenderTexture.active.Release();	
		}
		
		RenderTexture.active = null;
		
		ClosePanel();
		GlobalData.ResetOrDestroy();

		Application.LoadLevelAsync("RNR_MainMenu");
	}
	
	public void ConfirmMainMenuQuit()
	{
		IsActive = false;
		
		RNRGameManager.PreventInput();
		
		// make sure the state is saved
		if (RNRLevelData.ActiveLevelData != null)
		{
			RNRLevelData.ActiveLevelData.SaveSceneState();
		}
		
		GlobalData.UIManager.BossHealthBar.SetBoss(null);
		
		// autosave game so items are saved
		RNRSaveDataHandler.AutoSaveGame();
		
		// load new level
		RNRGameManager.BeginFade(Color.black, 1f, true, MainMenuFadeSpeed);
		GlobalData.UIManager.DesiredFadeReached += LoadMainMenu;
	}
}
