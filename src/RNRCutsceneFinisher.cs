using UnityEngine;

/// <summary>
/// Ends a cutscene by loading FirstLevelName, and can offer a skip prompt on the pause button.
/// </summary>
public class RNRCutsceneFinisher : MonoBehaviour
{
	public string FirstLevelName = string.Empty;
	public bool IsStopMusicOnStart = false;
	public bool IsDestroyGameManager = false;
	public bool IsAllowCutsceneSkip = false;
	public string SkipConfirmTextID = "SAVE_FAIL";
	float _pauseTimeScale = 0;
	bool _isSkipDialogUp = false;
	bool _skipConfirmed = false;

	void Start()
	{
		if (IsStopMusicOnStart)
		{
			RNRMusicManager.Instance.SetCurrentMusic(string.Empty, false, false);
		}
	}

	public void LoadFirstLevel()
	{
		// Once a skip is confirmed, the normal end-of-cutscene load is ignored so the level is not
		// loaded twice.
		if (_skipConfirmed)
			return;

		ProcessLevelLoad();		
	}

	void LateUpdate()
	{
		if (!IsAllowCutsceneSkip)
			return;

		// Holds timeScale at 0 every frame while the prompt is up and after a confirmed skip,
		// since _isSkipDialogUp is never cleared on confirm.
		if (_isSkipDialogUp)
		{
			Time.timeScale = 0;
			return;
		}

		if (RNRInputHandler.GetPauseButtonUp())
		{
			// Saves the current timeScale so cancelling restores it rather than forcing 1.
			_pauseTimeScale = Time.timeScale;
			RNRGameManager.OpenDialogPrompt(string.Empty, SkipConfirmTextID, gameObject, "ConfirmSkipCutscene", "CancelSkipCutscene");
			Time.timeScale = 0;
			AudioListener.pause = true;
			_isSkipDialogUp = true;
		}
	}

	public void ConfirmSkipCutscene()
	{
		RNRGameManager.Instance.InputHandler.ClearActivePanels();
		// The level loads only when the fade to black finishes; the handler unsubscribes itself in
		// CompleteCutsceneSkip.
		GlobalData.UIManager.DesiredFadeReached += CompleteCutsceneSkip;
		RNRGameManager.BeginFade(Color.black, 1.0f, true);
		_skipConfirmed = true;
		AudioListener.pause = false;
	}

	public void CancelSkipCutscene()
	{
		Time.timeScale = _pauseTimeScale;
		_isSkipDialogUp = false;
		AudioListener.pause = false;
	}

	void CompleteCutsceneSkip()
	{
		GlobalData.UIManager.DesiredFadeReached -= CompleteCutsceneSkip;
		ProcessLevelLoad();		
	}

	void ProcessLevelLoad()
	{
		if (IsDestroyGameManager)
			GlobalData.ResetOrDestroy();

		Application.LoadLevelAsync(FirstLevelName);
	}
}
