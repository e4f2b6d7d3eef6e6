using UnityEngine;

public class RNRSaveLoadPausePS4 : MonoBehaviour {
	public exSpriteAnimation LoadingIcon;
	private bool _isOpen = false;
	
	public bool IsOpen {
		get {
			return _isOpen;
		}
	}

	// Turns everything off (overlay should never appear on start-up)
	public void Initialize() {
		for(int i = 0; i < transform.childCount; ++i) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	// Turns everything on, prevents input
	public void PopLoadPause() {
		// Input is blocked before the overlay appears, so nothing reaches the menus behind it.
		RNRGameManager.PreventInput();
		for(int i = 0; i < transform.childCount; ++i) {
			transform.GetChild(i).gameObject.SetActive(true);
		}
		_isOpen = true;
	}

	// Turns everything off, resumes input
	public void EndLoadPause() {
		RNRGameManager.ResumeInput();
		for(int i = 0; i < transform.childCount; ++i) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
		_isOpen = false;
	}

	
	/// <summary>
	/// Only the children are toggled, so this runs even while closed, and a zero timeScale is
	/// raised to 1 either way.
	/// </summary>
	private void Update() {
		// Always animate when open
		if(_isOpen && !LoadingIcon.IsPlaying()) {
			LoadingIcon.PlayDefault();
		}
		
		// Send the game to time 1 if it's ever stopped when the pause appears
		if (Time.timeScale == 0.0f) {
			Time.timeScale = 1.0f;	
		}
	}

}
