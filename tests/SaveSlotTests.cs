/*
 * Checks the save slot panel's copy, delete and load actions, and that a save's fields survive a
 * restart. Each test writes a save with CopyDataToSlot and then calls Game.Start(true). That keeps
 * the prefs folder, so the panel or LoadGame reads back what was written.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveSlotTests
{
	/// <summary>
	/// A fresh game whose slot 1 holds a save (1,234 souls in the first zone), at the save slots.
	/// </summary>
	private static RNRSaveSlotMenuPanel OpenSlotsWithSaveInSlot1()
	{
		Game.Start();
		// The second Start keeps the prefs folder, so Play Game opens the slots with this save
		// already in slot 1.
		RNRSaveDataHandler.CopyDataToSlot(new RNRGameSave { SoulCount = 1234, CurrentZoneName = HostGame.FirstZone }, 1);
		Game.Start(true);
		Game.Choose("Play Game");
		return (RNRSaveSlotMenuPanel)Game.Panel;
	}

	[Fact]
	public void CopyDeleteAndLoadThroughThePanelAfterRestart()
	{
		OpenSlotsWithSaveInSlot1();
		Game.Press(KeyCode.E);                     // copy (Cycle B Up): slot 2 is offered first
		Assert.Equal("Slot 2", Game.Selected);
		Game.Press(KeyCode.Return);
		Assert.Equal("DialogPrompt", Game.Panel.PanelName);
		Game.Press(KeyCode.Return);                // Yes
		// After the copy, the selection is back on slot 1, and Delete with Yes empties it. After
		// the restart, slot 2 holds the copy, showing 1,234 with a thousands separator and zero
		// play time.
		Assert.Equal("Slot 1", Game.Selected);
		Game.Press(KeyCode.Delete);
		Game.Press(KeyCode.Return);                // Yes

		Game.Start(true);
		Game.Choose("Play Game");
		RNRSaveSlotMenuPanel slots = (RNRSaveSlotMenuPanel)Game.Panel;
		Assert.True(slots.Slot1.IsNewGameOption);
		Assert.Equal("New Game", slots.Slot1.Title.text);
		Assert.False(slots.Slot2.IsNewGameOption);
		Assert.Equal("1,234", slots.Slot2.Souls.text);
		Assert.Equal("Play Time 00:00:00", slots.Slot2.PlayTime.text);
		Assert.True(slots.Slot3.IsNewGameOption);

		Game.Choose("Slot 2");                     // load the copy
		Game.Frames(120);
		Assert.Equal(HostGame.FirstZone, Application.loadedLevelName);
		Assert.Equal(1234, GlobalData.Player.Inventory.SoulCount);
	}

	[Fact]
	public void EmptySlotCannotBeCopiedOrDeletedAndCancelLeavesCopyMode()
	{
		RNRSaveSlotMenuPanel slots = OpenSlotsWithSaveInSlot1();
		// On empty slot 2, E and Delete change nothing: no prompt opens and all three slots
		// remain.
		Game.Press(KeyCode.DownArrow, KeyCode.E, KeyCode.Delete);   // slot 2 is empty
		Assert.Equal("SaveSlots", Game.Panel.PanelName);
		Assert.Equal(3, slots.MenuItems.Count);

		Game.Press(KeyCode.UpArrow, KeyCode.E);    // copy slot 1, then cancel
		// Copy mode on slot 1 lists two items, and Escape brings back all three, leaves slot 1
		// selected and leaves slot 2 unwritten.
		Assert.Equal(2, slots.MenuItems.Count);
		Game.Press(KeyCode.Escape);
		Assert.Equal(3, slots.MenuItems.Count);
		Assert.Equal("Slot 1", Game.Selected);
		Assert.Null(RNRSaveDataHandler.LoadGame(2));
	}

	[Fact]
	public void LoadedSaveKeepsItsFieldsAfterRestart()
	{
		Game.Start();
		RNRGameSave save = new RNRGameSave { IsHardMode = true, TimePlayed = 61.5f, SoulCount = 7 };
		// Adding Tower twice leaves one entry after loading. Slot 1 stays empty because only slot
		// 3 was written.
		save.AddCorruptZone("Tower");
		save.AddCorruptZone("Tower");
		save.HotkeyItems[3] = "Bomb";
		RNRSaveDataHandler.CopyDataToSlot(save, 3);

		Game.Start(true);
		RNRGameSave loaded = RNRSaveDataHandler.LoadGame(3);
		Assert.True(loaded.IsHardMode);
		Assert.Equal(61.5f, loaded.TimePlayed);
		Assert.Equal(7, loaded.SoulCount);
		Assert.Equal(new List<string> { "Tower" }, loaded.CorruptZones);
		Assert.Equal("Bomb", loaded.HotkeyItems[3]);
		Assert.Null(RNRSaveDataHandler.LoadGame(1));
	}
}
