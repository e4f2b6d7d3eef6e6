/// <summary>
/// Hub for the options screens. Each of the four option items forwards its click to the matching
/// RNRGameManager opener, and the Back item is wired to ReturnToPreviousMenu, so the panel itself
/// holds no state.
/// </summary>
public class RNRSettingsMenuPanel : RNRMenuPanel
{
	protected override void InitializePanel()
	{
		GetMenuItem("Audio").Clicked += OpenAudioOptionsPanel;
		GetMenuItem("Video").Clicked += OpenVideoOptionsPanel;
		GetMenuItem("Gameplay").Clicked += OpenGameplayOptionsPanel;
		GetMenuItem("Controls").Clicked += OpenControlsOptionsPanel;
		GetMenuItem("Back").Clicked += ReturnToPreviousMenu;
	}
	
	private void OpenAudioOptionsPanel(RNRMenuItem aItem)
	{
		RNRGameManager.OpenAudioOptionsPanel();
	}
	
	private void OpenVideoOptionsPanel(RNRMenuItem aItem)
	{
		RNRGameManager.OpenVideoOptionsPanel();
	}
	
	private void OpenGameplayOptionsPanel(RNRMenuItem aItem)
	{
		RNRGameManager.OpenGameplayOptionsPanel();
	}
	
	private void OpenControlsOptionsPanel(RNRMenuItem aItem)
	{
		RNRGameManager.OpenControlsOptionsPanel();
	}
}
