/*
 * Main menu that wires Play Game, Options and Quit Game to the save-slot panel, the settings menu
 * and quitting the application. ClosePanel removes those click handlers before the base close, and
 * cancel input is swallowed.
 */
using UnityEngine;

public class RNRMainMenuPanel : RNRMenuPanel
{
    public bool IsDemoBuild = true;
    public float FadeInLength = 0.25f;

    private RNRGameSave _mostRecentSave = null;

    protected override void InitializePanel()
    {
        RNRMenuItem playGame = GetMenuItem("Play Game");
        playGame.Clicked += OpenSaveSlotPanel;
        RNRMenuItem options = GetMenuItem("Options");
        options.Clicked += OpenOptionsPanel;
        RNRMenuItem quitGame = GetMenuItem("Quit Game");
        quitGame.Clicked += QuitGame;
    }

    private void OpenSaveSlotPanel(RNRMenuItem aItem)
    {
        RNRGameManager.OpenSaveSlotPanel();
    }
    private void OpenOptionsPanel(RNRMenuItem aItem)
    {
        RNRGameManager.OpenSettingsMenu();
    }
    private void QuitGame(RNRMenuItem aItem)
    {
        Application.Quit();
    }
    public override void ClosePanel()
    {
        GetMenuItem("Play Game").Clicked -= OpenSaveSlotPanel;
        GetMenuItem("Options").Clicked -= OpenOptionsPanel;
        GetMenuItem("Quit Game").Clicked -= QuitGame;
        base.ClosePanel();
    }
    /// <summary>
    /// Left empty so that cancel does nothing on this menu.
    /// </summary>
    public override void OnMenuCancel()
    {
    }
}
