/*
 * Names the menu panels and declares IScreen, whose entry, exit and processing hooks take a
 * MenuStack.
 */
using EventsDelegatesAndEnums;

namespace EventsDelegatesAndEnums
{
	public enum PanelType
	{
		MainMenu,
		NewGame,
		LoadGame,
		PauseGame,
		Inventory,
		DialogPopup,
		Conversation,
		Shop,
		Transaction,
		Map,
		Options,
		Controls,
	}
}

public interface IScreen
{
	void Process( MenuStack stack );
	void OnEnter();
	void OnExit();
}
