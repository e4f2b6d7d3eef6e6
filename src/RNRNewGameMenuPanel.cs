/*
 * Runs the new-game screen, where the player picks one of two difficulties and then starts the
 * game. Each difficulty click dims the other side's art, brightens its own and swaps the tooltip
 * text. Beginning the game creates a save for Slot with the chosen difficulty and starts a fade to
 * black. When the UI manager reports that the fade has reached its target, every active panel is
 * closed and CutsceneLevel loads asynchronously. Once the game has started, _newGameStarted blocks
 * any further difficulty change.
 */
using UnityEngine;
using EventsDelegatesAndEnums;

/// <summary>
/// Handles interactions with the new game menu on start, mainly difficulty setting
/// </summary>
public class RNRNewGameMenuPanel : RNRMenuPanel
{	
	private const int kSaveDataMaxSize = 65536;
	
	public exSpriteFont NormalButtonLabel;
	public exSpriteFont HardButtonLabel;
	public RNRSpriteFontLayout DifficultyTooltip;
	public bool IsHardDifficulty = false;
	
	public string CutsceneLevel = string.Empty;
	public float FadeOpacity = 0.5f;
	public float LevelLoadDelay = 1.25f;
	public int Slot = -1;	// placeholder, actual logic controled outside this panel

	public string NormalTooltipID = "NORMAL_DIFFICULTY";
	public string HardTooltipID = "HARD_DIFFICULTY";
	
	public Renderer[] NormalArt = new Renderer[0];
	public Renderer[] HardArt = new Renderer[0];
	
	public string NormalTextID = string.Empty;
	public string HardTextID = string.Empty;

	/// <summary>
	/// Set when the game begins so that late clicks on either difficulty item are ignored.
	/// </summary>
	private bool _newGameStarted = false;
	
	protected override void InitializePanel()
	{
		RNRMenuItem beginGame = GetMenuItem("Begin Game");
		beginGame.Clicked += BeginNewGame;
	
		RNRMenuItem hardDifficulty = GetMenuItem("Hard Difficulty");
		hardDifficulty.Clicked += SetHardDifficulty;
		
		RNRMenuItem normalDifficulty = GetMenuItem("Normal Difficulty");
		normalDifficulty.Clicked += SetNormalDifficulty;
		
		// Forcing hard first lets SetNormalDifficulty pass its guard, which returns early when
		// normal is already set, so the normal art and tooltip really get painted as the starting
		// state.
		IsHardDifficulty = true;
		SetNormalDifficulty(null);
		
		// Both difficulty buttons get the same collider size, centred on the item, so their click
		// areas match whatever the scene set up.
		BoxCollider hardCollider = hardDifficulty.GetComponent<BoxCollider>();
		hardCollider.size = new Vector3(257f, 66f, 20f);
		hardCollider.center = Vector3.zero;
		
		BoxCollider normCollider = normalDifficulty.GetComponent<BoxCollider>();
		normCollider.size = new Vector3(257f, 66f, 20f);
		normCollider.center = Vector3.zero;
	}
	
	public override void UpdateLocalization()
	{
		// The button labels are re-read from NormalTextID and HardTextID on every localization
		// update, and Commit pushes the new text to the sprite font.
		NormalButtonLabel.text = GlobalData.GetLocalizedString(NormalTextID);
		NormalButtonLabel.Commit();
		
		HardButtonLabel.text = GlobalData.GetLocalizedString(HardTextID);
		HardButtonLabel.Commit();
		
		base.UpdateLocalization();
	}
	
	private void BeginNewGame(RNRMenuItem aItem)
	{
		// The save is created before the fade starts, so the chosen difficulty is stored even
		// though the level loads later.
		RNRSaveDataHandler.CreateNewSave(Slot, IsHardDifficulty);
		
		GlobalData.UIManager.ResetFadeAlpha();
		// LoadCutsceneLevel removes itself from this event when it runs, so each begun game loads
		// the level only once.
		GlobalData.UIManager.DesiredFadeReached += LoadCutsceneLevel;
		
		RNRGameManager.BeginFade(Color.black, 1f, true);
		
		RNRMusicManager.Instance.SetCurrentMusic(string.Empty, true, false);
		
		_newGameStarted = true;
		
		// Deactivating the panel and freezing selection stops further menu input while the screen
		// fades.
		IsActive = false;
		IsAllowSelectionChange = false;
	}
	
	private void LoadCutsceneLevel()
	{
		// unsubscribe existing event (important for level restart)
		GlobalData.UIManager.DesiredFadeReached -= LoadCutsceneLevel;
		
		// The loop walks backwards, which keeps the indices valid if closing a panel removes it
		// from ActivePanels.
		for (int panelIndex = RNRGameManager.Instance.InputHandler.ActivePanels.Count - 1; panelIndex >= 0; panelIndex--)
		{
			RNRMenuPanel panel = RNRGameManager.Instance.InputHandler.ActivePanels[panelIndex];
			panel.ClosePanel();
		}
		
		RNRMusicManager.Instance.MusicSource.Stop();
		
		Application.LoadLevelAsync(CutsceneLevel);
	}
	
	private void SetHardDifficulty(RNRMenuItem aItem)
	{
		// Clicking the difficulty that is already selected does nothing.
		if (IsHardDifficulty || _newGameStarted)
			return;
		
		IsHardDifficulty = true;
		
		for (int i = 0; i < NormalArt.Length; i++)
		{
			Renderer renderer = NormalArt[i];
			// In Unity, reading renderer.material gives each renderer its own material instance
			// before the tint is changed.
			renderer.material.SetColor("_Multiply", GlobalData.Instance.MenuInactiveMultiply);
			renderer.material.SetColor("_Screen", GlobalData.Instance.MenuInactiveScreen);
			RNRHelper.AddMaterialDestructor(renderer.gameObject);
		}
		
		for (int j = 0; j < HardArt.Length; j++)
		{
			Renderer renderer = HardArt[j];
			// The selected side gets a white multiply and a black screen colour, while the other
			// side gets the global inactive colours.
			renderer.material.SetColor("_Multiply", Color.white);
			renderer.material.SetColor("_Screen", Color.black);
			RNRHelper.AddMaterialDestructor(renderer.gameObject);
		}
		
		DifficultyTooltip.SetText(GlobalData.GetLocalizedString(HardTooltipID));
	}
	
	private void SetNormalDifficulty(RNRMenuItem aItem)
	{
		// This mirrors SetHardDifficulty. It is a no-op when normal is already selected or the
		// game has begun.
		if (!IsHardDifficulty || _newGameStarted)
			return;
		
		IsHardDifficulty = false;
		
		for (int i = 0; i < HardArt.Length; i++)
		{
			Renderer renderer = HardArt[i];
			renderer.material.SetColor("_Multiply", GlobalData.Instance.MenuInactiveMultiply);
			renderer.material.SetColor("_Screen", GlobalData.Instance.MenuInactiveScreen);
			RNRHelper.AddMaterialDestructor(renderer.gameObject);
		}
		
		for (int j = 0; j < NormalArt.Length; j++)
		{
			Renderer renderer = NormalArt[j];
			renderer.material.SetColor("_Multiply", Color.white);
			renderer.material.SetColor("_Screen", Color.black);
			RNRHelper.AddMaterialDestructor(renderer.gameObject);
		}
		
		DifficultyTooltip.SetText(GlobalData.GetLocalizedString(NormalTooltipID));
	}
}
