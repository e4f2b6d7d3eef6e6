/*
 * Starts the PS4 saved-game plugin and pumps its Main.Update every frame. On the first frame only,
 * it requests loading one save file for user 0 with the settings from SetupGameParams.
 */
using UnityEngine;
using Sony.PS4.SavedGame;

public class RNRLoadGameMenuPanelPS4 : RNRMenuPanel
{
    /// <summary>
    /// This is 64 KiB in bytes, matching the sizeKiB set below.
    /// </summary>
    const int kSaveDataMaxSize = 64 * 1024;

    private bool _isFirstFrame = true;

    private void Start()
    {
        Main.Initialise();
    }
    private void Update()
    {
        Main.Update();
        if (_isFirstFrame)
        {
            SaveLoad.SavedGameSlotParams saveParams = new SaveLoad.SavedGameSlotParams();
            SetupGameParams(ref saveParams);
            SaveLoad.LoadGame(saveParams, true);
            _isFirstFrame = false;
        }
    }

    private void SetupGameParams(ref SaveLoad.SavedGameSlotParams saveParams)
    {
        saveParams.userId = 0;
        saveParams.titleId = null;
        saveParams.dirName = string.Empty;
        saveParams.fileName = "unitySaveData";
        saveParams.sizeKiB = 64L;
    }
}
