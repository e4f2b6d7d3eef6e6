/*
 * Drives the three-slot save menu: loading or starting a game in a slot, copying one slot's save
 * into another, and deleting a save. A click on a slot goes to that slot's handler, which loads
 * the save, opens the new-game menu or, in copy mode, opens a copy prompt. Copy mode is state
 * shared across the panel: the source slot is removed from MenuItems, up and down alternate
 * between the other two slots, and EndCopySave restores the source. While SaveLoadPause is open or
 * a load has begun, navigation, cancel, clicks and alt inputs all return early.
 */
using System.Collections.Generic;
using UnityEngine;

public class RNRSaveSlotMenuPanel : RNRMenuPanel
{
    public RNRSaveLoadPausePS4 SaveLoadPause;
    public RNRSaveSlot Slot1;
    public RNRSaveSlot Slot2;
    public RNRSaveSlot Slot3;

    public string SelectTooltipID = string.Empty;
    public string CopyTooltipID = string.Empty;
    public string DeleteTooltipID = string.Empty;

    public GameObject PS4TooltipParent;
    public exSprite XIcon;
    public exSpriteFont XTooltipPS4;
    public exSprite SquareIcon;
    public exSpriteFont SquareTooltipPS4;
    public exSprite TriangleIcon;
    public exSpriteFont TriangleTooltipPS4;
    public float IconBufferPS4 = 5f;
    public float TextBufferPS4 = 10f;

    public string ConfirmCopyTextID = string.Empty;
    public string ConfirmOverwriteTextID = string.Empty;
    public string ConfirmDeleteTextID = string.Empty;

    private bool _isCopyMode = false;
    /// <summary>
    /// Copy source slot and its number (1 to 3) while _isCopyMode is true. Outside copy mode they
    /// are null and -1.
    /// </summary>
    private RNRSaveSlot _copyFromItem;
    private int _copyFromSlot = -1;

    /// <summary>
    /// Set once a load begins and never cleared here. From then on every input handler in this
    /// panel returns early.
    /// </summary>
    private bool _loadStarted = false;
    public float MinSLPDisplayLength = 2.0f;

    protected override void InitializePanel()
    {
        base.InitializePanel();

        Slot1.GetComponent<RNRMenuItem>().Clicked += LoadOrStartNewGameSlot1;
        Slot2.GetComponent<RNRMenuItem>().Clicked += LoadOrStartNewGameSlot2;
        Slot3.GetComponent<RNRMenuItem>().Clicked += LoadOrStartNewGameSlot3;
        SaveLoadPause.Initialize();
        SetupTooltip();

        {   /// Set up initial data
            //set so when no save data it always shows as new game
            Slot1.SetupNewSaveOption();
            Slot2.SetupNewSaveOption();
            Slot3.SetupNewSaveOption();

            // Slot numbers passed to the save handler are 1-based and fixed per field: Slot1 is 1,
            // Slot2 is 2 and Slot3 is 3.
            Slot1.SetupLoadSaveOption(RNRSaveDataHandler.LoadGame(1));
            Slot2.SetupLoadSaveOption(RNRSaveDataHandler.LoadGame(2));
            Slot3.SetupLoadSaveOption(RNRSaveDataHandler.LoadGame(3));
        }
    }

    private void SetupTooltip()
    {//Turn off tooltip
        PS4TooltipParent.SetActive(false);
    }

    public override void OnMenuUp()
    {
        if (SaveLoadPause.IsOpen || _loadStarted)
        {
            return;
        }
        // In copy mode up and down do the same thing: they toggle between the two slots that are
        // not the source.
        if (_isCopyMode)
        {
            CopyModeSelect();
        }
        else
        {
            base.OnMenuUp();
        }
    }

    public override void OnMenuDown()
    {
        if (SaveLoadPause.IsOpen || _loadStarted)
        {
            return;
        }
        if (_isCopyMode)
        {
            CopyModeSelect();
        }
        else
        {
            base.OnMenuDown();
        }
    }

    public override void OnMenuCancel()
    {
        if (SaveLoadPause.IsOpen || _loadStarted)
        {
            return;
        }
        // Cancel in copy mode only leaves copy mode, and the panel stays open.
        if (_isCopyMode)
        {
            EndCopySave();
        }
        else
        {
            base.OnMenuCancel();
        }
    }

    #region Slot Selection

    /// <summary>
    /// Click handler for slot 1. Slots 2 and 3 use identical copies with their own fields and slot
    /// number. A slot whose load failed only plays the unable sound, even in copy mode.
    /// </summary>
    private void LoadOrStartNewGameSlot1(RNRMenuItem aItem)
    {
        if (SaveLoadPause.IsOpen || _loadStarted)
        {
            return;
        }
        if (Slot1.IsLoadFailed)
        {
            _soundFX.PlaySFX(GlobalData.Instance.SFXMenuUnable);
            return;
        }

        if (_isCopyMode)
        {
            OpenCopyPrompt();
        }
        else
        {
            // The active slot is set before both branches, so it is already in place when either
            // the new-game menu opens or the load begins.
            RNRSaveDataHandler.SetActiveSlot(1);

            if (Slot1.IsNewGameOption)
            {
                RNRGameManager.OpenNewGameMenu(1);
            }
            else
            {
                // Loading locks the panel: _loadStarted makes every handler here return early, and
                // the panel is also marked inactive with selection change turned off.
                GlobalData.UIManager.ResetFadeAlpha();

                RNRGameManager.LoadGame(Slot1.SaveData);
                _loadStarted = true;
                IsActive = false;
                IsAllowSelectionChange = false;

                RNRMusicManager.Instance.FadeOutMusic();
            }
        }
    }

    private void LoadOrStartNewGameSlot2(RNRMenuItem aItem)
    {
        if (SaveLoadPause.IsOpen || _loadStarted)
        {
            return;
        }
        if (Slot2.IsLoadFailed)
        {
            _soundFX.PlaySFX(GlobalData.Instance.SFXMenuUnable);
            return;
        }

        if (_isCopyMode)
        {
            OpenCopyPrompt();
        }
        else
        {
            RNRSaveDataHandler.SetActiveSlot(2);

            if (Slot2.IsNewGameOption)
            {
                RNRGameManager.OpenNewGameMenu(2);
            }
            else
            {
                GlobalData.UIManager.ResetFadeAlpha();

                RNRGameManager.LoadGame(Slot2.SaveData);
                _loadStarted = true;
                IsActive = false;
                IsAllowSelectionChange = false;

                RNRMusicManager.Instance.FadeOutMusic();
            }
        }
    }

    private void LoadOrStartNewGameSlot3(RNRMenuItem aItem)
    {
        if (SaveLoadPause.IsOpen || _loadStarted)
        {
            return;
        }
        if (Slot3.IsLoadFailed)
        {
            _soundFX.PlaySFX(GlobalData.Instance.SFXMenuUnable);
            return;
        }

        if (_isCopyMode)
        {
            OpenCopyPrompt();
        }
        else
        {
            RNRSaveDataHandler.SetActiveSlot(3);

            if (Slot3.IsNewGameOption)
            {
                RNRGameManager.OpenNewGameMenu(3);
            }
            else
            {
                GlobalData.UIManager.ResetFadeAlpha();

                RNRGameManager.LoadGame(Slot3.SaveData);
                _loadStarted = true;
                IsActive = false;
                IsAllowSelectionChange = false;

                RNRMusicManager.Instance.FadeOutMusic();
            }
        }
    }

    #endregion

    #region Alt Options
    public override void HandleCustomInput()
    {
        // Alt inputs are ignored in copy mode, so neither a copy nor a delete can start while a
        // copy is pending.
        if (_isCopyMode || SaveLoadPause.IsOpen || _loadStarted)
        {
            return;
        }

        // Copy fires on the menu copy button, or on C released while either Control key is held.
        bool isCopyInput = RNRInputHandler.GetMenuCopyButtonUp() ||
            (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyUp(KeyCode.C)) ||
            (Input.GetKey(KeyCode.RightControl) && Input.GetKeyUp(KeyCode.C));

        if (isCopyInput)
        {
            if (CanSelectedSlotBeCopied())
            {
                BeginCopySave();
            }
            else
            {
                _soundFX.PlaySFX(GlobalData.Instance.SFXMenuUnable);
            }
        }

        // Delete uses the inventory button or the Delete key. Confirming the prompt calls
        // ConfirmDeleteSave by name.
        if (RNRInputHandler.GetInventoryButtonUp() || Input.GetKeyUp(KeyCode.Delete))
        {
            if (CanSelectedSlotBeDeleted())
            {
                RNRGameManager.OpenDialogPrompt(string.Empty, ConfirmDeleteTextID, gameObject, "ConfirmDeleteSave");
            }
            else
            {
                _soundFX.PlaySFX(GlobalData.Instance.SFXMenuUnable);
            }
        }
    }

    #endregion

    #region Copying
    public void BeginCopySave()
    {
        _isCopyMode = true;

        // When reached from HandleCustomInput, CanSelectedSlotBeCopied has already checked that
        // this slot holds a save that loaded.
        _copyFromSlot = GetSelectedSlot();
        _copyFromItem = GetCopyFromSaveSlot(_copyFromSlot);

        _copyFromItem.ApplyCopyColors();

        // Keeps the source item out of MenuItems until EndCopySave adds it back.
        MenuItems.Remove(_copyFromItem.MenuItem);

        // The first target is the first slot that is not the source: source 1 selects slot 2, and
        // source 2 or 3 selects slot 1.
        if (_copyFromSlot == 1)
        {
            SelectMenuItem(Slot2.MenuItem);
        }
        else
        {
            SelectMenuItem(Slot1.MenuItem);
        }
    }

    public void OpenCopyPrompt()
    {
        int selectedSlot = GetSelectedSlot();

        // A target that holds a save gets the overwrite text, and an empty one gets the plain copy
        // text. Confirming runs ConfirmCopySave and declining runs EndCopySave.
        bool isOverwrite = false;

        if (selectedSlot == 1)
        {
            isOverwrite = !Slot1.IsNewGameOption;
        }
        else if (selectedSlot == 2)
        {
            isOverwrite = !Slot2.IsNewGameOption;
        }
        else
        {
            isOverwrite = !Slot3.IsNewGameOption;
        }

        string message = isOverwrite ? ConfirmOverwriteTextID : ConfirmCopyTextID;

        RNRGameManager.OpenDialogPrompt(string.Empty, message, gameObject, "ConfirmCopySave", "EndCopySave");
    }

    public void EndCopySave()
    {
        _isCopyMode = false;
        _copyFromSlot = -1;

        MenuItems.Add(_copyFromItem.MenuItem);
        // Selecting the restored item returns the cursor to the slot the copy started from.
        SelectMenuItem(_copyFromItem.MenuItem);

        _copyFromItem.RemoveCopyColors();
        _copyFromItem = null;
    }

    /// <summary>
    /// Trace: from source 1, slot 2 moves to 3 and anything else to 2; from source 2, slot 1 moves
    /// to 3 and anything else to 1; from source 3, slot 1 moves to 2 and anything else to 1. Each
    /// press therefore flips between the two slots that are not the source.
    /// </summary>
    private void CopyModeSelect()
    {
        int selectedSlot = GetSelectedSlot();

        if (_copyFromSlot == 1)
        {
            if (selectedSlot == 2)
            {
                SelectMenuItem(Slot3.MenuItem);
            }
            else
            {
                SelectMenuItem(Slot2.MenuItem);
            }
        }
        else if (_copyFromSlot == 2)
        {
            if (selectedSlot == 1)
            {
                SelectMenuItem(Slot3.MenuItem);
            }
            else
            {
                SelectMenuItem(Slot1.MenuItem);
            }
        }
        else
        {
            if (selectedSlot == 1)
            {
                SelectMenuItem(Slot2.MenuItem);
            }
            else
            {
                SelectMenuItem(Slot1.MenuItem);
            }
        }
    }

    public void ConfirmCopySave()
    {
        int copyToSlot = GetSelectedSlot();

        // An occupied target is deleted first. The source save is then copied into the target's
        // slot number, and the returned save is shown on that slot.
        RNRSaveSlot copyToOption = GetCopyToSlot();

        if (!copyToOption.IsNewGameOption)
        {
            RNRSaveDataHandler.DeleteSave(copyToSlot);
        }

        RNRGameSave copiedSave = RNRSaveDataHandler.CopyDataToSlot(_copyFromItem.SaveData, copyToSlot);
        copyToOption.SetupLoadSaveOption(copiedSave);

        EndCopySave();
    }

    public bool CanSelectedSlotBeCopied()
    {
        // A slot can be copied only if it holds a save that loaded. Deletion below also allows
        // saves whose load failed.
        if (SelectedItem == Slot1.MenuItem)
        {
            return !Slot1.IsNewGameOption && !Slot1.IsLoadFailed;
        }
        else if (SelectedItem == Slot2.MenuItem)
        {
            return !Slot2.IsNewGameOption && !Slot2.IsLoadFailed;
        }
        else
        {
            return !Slot3.IsNewGameOption && !Slot3.IsLoadFailed;
        }
    }
    #endregion

    #region Deleting
    public bool CanSelectedSlotBeDeleted()
    {
        if (SelectedItem == Slot1.MenuItem)
        {
            return !Slot1.IsNewGameOption;
        }
        else if (SelectedItem == Slot2.MenuItem)
        {
            return !Slot2.IsNewGameOption;
        }
        else
        {
            return !Slot3.IsNewGameOption;
        }
    }

    public void ConfirmDeleteSave()
    {
        // After the delete, the slot is reset to the new-game option so it can be chosen for a new
        // game at once.
        int deleteFromSlot = GetSelectedSlot();

        RNRSaveDataHandler.DeleteSave(deleteFromSlot);

        if (deleteFromSlot == 1)
        {
            Slot1.SetupNewSaveOption();
        }
        else if (deleteFromSlot == 2)
        {
            Slot2.SetupNewSaveOption();
        }
        else
        {
            Slot3.SetupNewSaveOption();
        }
    }
    #endregion

    /// <summary>
    /// Any selection other than Slot1 or Slot2 maps to 3, so callers assume that a slot item is
    /// selected.
    /// </summary>
    private int GetSelectedSlot()
    {
        if (SelectedItem == Slot1.MenuItem)
        {
            return 1;
        }
        else if (SelectedItem == Slot2.MenuItem)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    /// <summary>
    /// Maps a slot number from 1 to 3 to its field. Any other number gives Slot3.
    /// </summary>
    private RNRSaveSlot GetCopyFromSaveSlot(int aSelectedSlot)
    {
        if (aSelectedSlot == 1)
        {
            return Slot1;
        }
        else if (aSelectedSlot == 2)
        {
            return Slot2;
        }
        else
        {
            return Slot3;
        }
    }

    /// <summary>
    /// Uses the same selection mapping as GetSelectedSlot but returns the slot component.
    /// </summary>
    private RNRSaveSlot GetCopyToSlot()
    {
        if (SelectedItem == Slot1.MenuItem)
        {
            return Slot1;
        }
        else if (SelectedItem == Slot2.MenuItem)
        {
            return Slot2;
        }
        else
        {
            return Slot3;
        }
    }
}
