/*
 * Opens the in-game panels the way a player does, by keys or by the Space interaction with a
 * person, after a new game started through Game.NewGame. A test then moves through the panel with
 * arrow keys, Return and Game.Choose. It checks the name of the active panel, the selected entry,
 * and the resulting change to the inventory, souls or scene. InteractAt places the player one unit
 * north of a known position before interacting. TalkAndPickFirst builds on InteractAt for people
 * who open a conversation first.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The in-game panels, opened as a player opens them: pause, inventory, world map, and the
/// people of the first zone (a villager, a merchant, the wizard of upgrades, a donation box).
/// </summary>
public class PanelTests
{
	/// <summary>
	/// Stands just north of aPosition facing it (the player faces south) and presses Interact,
	/// then waits for the panel to open.
	/// </summary>
	private static void InteractAt(Vector3 aPosition)
	{
		// One unit north, so that Interact reaches the person standing at aPosition.
		GlobalData.Player.transform.position = aPosition + Vector3.up;
		Game.Frames(2);
		// Space is the Interact key.
		Game.Press(KeyCode.Space);
		// Callers read Game.Panel only after these 90 frames.
		Game.Frames(90);
	}

	/// <summary>
	/// Talks to the person at aPosition, reveals the greeting and picks its first option.
	/// </summary>
	private static void TalkAndPickFirst(Vector3 aPosition)
	{
		InteractAt(aPosition);
		Assert.Equal("Conversation", Game.Panel.PanelName);
		// Return reveals the whole greeting so the options can be selected.
		Game.Press(KeyCode.Return);
		Game.Choose("Option1");
	}

	[Fact]
	public void PauseResumesOpensSettingsAndQuitsToMainMenu()
	{
		Game.NewGame();
		Game.Press(KeyCode.Escape);
		Assert.Equal("PauseMenu", Game.Panel.PanelName);
		// Pausing stops time; resuming sets the time scale back to 1.
		Assert.Equal(0f, Time.timeScale);

		Game.Choose("Resume");
		Assert.Null(Game.Panel);
		Assert.Equal(1f, Time.timeScale);

		Game.Press(KeyCode.Escape);
		Game.Choose("Settings");
		Assert.Equal("Settings", Game.Panel.PanelName);
		// Escape in Settings goes back to the pause menu rather than closing every panel.
		Game.Press(KeyCode.Escape);
		Assert.Equal("PauseMenu", Game.Panel.PanelName);

		Game.Choose("Quit Menu");
		Game.Choose("Yes");
		// 120 frames for the main menu scene to load.
		Game.Frames(120);
		Assert.Equal(HostGame.MainMenuScene, Application.loadedLevelName);
		Assert.Equal("MainMenu", Game.Panel.PanelName);

		Game.Choose("Play Game");
		// Slot 1 now shows the zone's title instead of a new game.
		Assert.Equal("Starting Zone", ((RNRSaveSlotMenuPanel)Game.Panel).Slot1.Title.text);
		Game.Press(KeyCode.Return);                // continue
		Game.FramesUntil(() => Application.loadedLevelName == HostGame.FirstZone && GlobalData.Player != null);
	}

	[Fact]
	public void InventoryAssignsHotkeyThatEquipsTheItem()
	{
		RNRInventory inventory = Game.NewGame().Inventory;
		inventory.AddItem("Bomb", 5, false);
		Game.Press(KeyCode.Tab);
		Assert.Equal("Inventory", Game.Panel.PanelName);
		// Three downs and one right reach the Bomb in the grid as it stands after the Bomb was
		// added.
		Game.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow);
		Assert.Equal("Bomb", Game.Selected);

		// Interact picks the hotkey bar, right moves to the second hotkey, confirm assigns it.
		Game.Press(KeyCode.Space, KeyCode.RightArrow, KeyCode.Return);
		// Hotkeys are indexed from zero, so index 1 is the second hotkey.
		Assert.Equal("Bomb", inventory.HotkeyItems[1].Name);

		Game.Press(KeyCode.Tab);
		Assert.Null(Game.Panel);
		// Key 2 equips the second hotkey's item into slot B.
		Game.Press(KeyCode.Alpha2);
		Assert.Equal("Bomb", inventory.SlotBItem.Name);
	}

	[Fact]
	public void MapKeyOpensWorldMapWhoseToggleOpensInventory()
	{
		Game.NewGame();
		Game.Press(KeyCode.M);
		Assert.Equal("WorldMap", Game.Panel.PanelName);
		Game.Choose("Toggle Right");
		Assert.Equal("Inventory", Game.Panel.PanelName);
		// The inventory opens with its own Toggle Right selected, so the same choice flips back.
		Assert.Equal("Toggle Right", Game.Selected);
	}

	[Fact]
	public void MapKeyInADungeonTogglesTheMinimapOfTheRoomsFound()
	{
		Game.NewGame();
		// Enters the temple through its "Field" entrance, then waits 60 frames for it to settle.
		RNRGameManager.LoadLevelImmediate(Puzzles.ForestTemple, "Field");
		Game.Frames(60);

		RNRMinimapUI minimap = GlobalData.UIManager.Minimap;
		Game.Press(KeyCode.M);                     // open since the temple loaded
		Assert.Null(Game.Panel);
		Assert.False(minimap.IsMinimapOpen);
		Assert.False(minimap.Sprites[0].enabled);

		Game.Press(KeyCode.M);
		Assert.True(minimap.IsMinimapOpen);
		Assert.True(minimap.Sprites[0].enabled);   // the entrance room, found
		Assert.False(minimap.Sprites[1].enabled);  // the spike hall, not yet
		// The found room's icon is also recorded in the save data.
		Assert.Contains("MapEntrance", GlobalData.SaveData.MinimapIcons);
	}

	[Fact]
	public void ConversationChoiceLeadsToTheNextSection()
	{
		Game.NewGame();
		InteractAt(Npcs.VillagerPosition);
		Game.Press(KeyCode.Return);
		// Program.Look returns the current screen as text, which the assertions search.
		string look = Program.Look();
		Assert.Contains(GlobalData.GetLocalizedString("NPC_VILLAGER_HELLO"), look);
		Assert.Contains("Talk", look);
		Assert.Contains("Leave", look);

		// Option1 is Talk; Return then reveals its text.
		Game.Choose("Option1");
		Game.Press(KeyCode.Return);
		Assert.Contains(GlobalData.GetLocalizedString("NPC_VILLAGER_TALK"), Program.Look());

		// The last section's Continue ends the conversation.
		Game.Choose("Option1");
		// 5 frames for the panel to close.
		Game.Frames(5);
		Assert.Null(Game.Panel);
	}

	[Fact]
	public void MerchantShopSellsAnItemForSouls()
	{
		RNRInventory inventory = Game.NewGame().Inventory;
		inventory.AddItem("Bit of Chaos", 1, false);
		// 300 souls buy the item, which costs 100 according to the 200 left afterwards.
		inventory.GainSouls(300);
		TalkAndPickFirst(Npcs.MerchantPosition);
		Assert.Equal("Shop", Game.Panel.PanelName);
		Assert.Equal("Bit of Chaos", Game.Selected);

		Game.Press(KeyCode.Return);
		Assert.Equal("Transaction", Game.Panel.PanelName);
		Game.Choose("Confirm");
		Assert.Equal("Shop", Game.Panel.PanelName);
		Assert.Equal(200, inventory.SoulCount);
		// One owned plus one bought makes 2.
		Assert.Equal(2, inventory.GetItem("Bit of Chaos").Count);
	}

	[Fact]
	public void WizardUpgradesAnAbilityForSoulsAndASoulOfTheInnocent()
	{
		RNRInventory inventory = Game.NewGame().Inventory;
		inventory.AddItem("Fireball", 1, false);
		inventory.GainSOTIEditor(1);
		// 600 souls, of which the upgrade takes 500 along with the single Soul of the Innocent.
		inventory.GainSouls(600);
		TalkAndPickFirst(Npcs.WizardPosition);
		Assert.Equal("Upgrade", Game.Panel.PanelName);
		Assert.Equal("Fireball Primary", Game.Selected);

		Game.Press(KeyCode.Return);
		Assert.Equal("UpgradeTransaction", Game.Panel.PanelName);
		Game.Choose("Confirm");
		// 200 frames for the upgrade to finish before the panel is checked.
		Game.Frames(200);
		Assert.Equal("Upgrade", Game.Panel.PanelName);
		Assert.True(((INVAbility)inventory.GetItem("Fireball")).HasPrimaryUpgrade);
		Assert.Equal(100, inventory.SoulCount);
		Assert.Equal(0, inventory.SoulOfTheInnocentCount);
	}

	[Fact]
	public void DonatingTheDesiredAmountSpendsSoulsAndGivesTheRing()
	{
		RNRInventory inventory = Game.NewGame().Inventory;
		inventory.GainSouls(80);
		InteractAt(Npcs.DonationPosition);
		Assert.Equal("Donation", Game.Panel.PanelName);
		// The slider starts at 1; each push right adds one.
		for (int i = 1; i < 50; i++)
			Game.Press(KeyCode.D);
		Game.Choose("Confirm");
		Game.Frames(5);
		// A slider at 1 pushed 49 times gives 50; 80 − 50 = 30.
		Assert.Equal(30, inventory.SoulCount);
		Assert.True(GlobalData.Player.HasVampiricRing);
	}

	[Fact]
	public void AShrineSoulFliesAtItsSpeedPerSecondAndLandsOnThePlayer()
	{
		RNRPlayer player = Game.NewGame();
		GameObject soulObject = Build.Obj("CorruptionSoul");
		soulObject.AddComponent<ParticleSystem>();
		soulObject.AddComponent<RNRSoundFX>();
		// The soul is built by hand with the particle system and sound component it reads.
		RNRCorruptionSoul soul = soulObject.AddComponent<RNRCorruptionSoul>();
		soul.Particle = soulObject.GetComponent<ParticleSystem>();
		GameObject start = Build.Obj("Shrine");
		// Starts three units east of the player's visual centre.
		start.transform.position = player.VisualCenter.position + new Vector3(3f, 0f, 0f);

		soul.SpawnSoul(start.transform, player.VisualCenter);
		Game.Frames(60);
		// After 60 frames, a second at 60 frames per second, it has moved off the shrine by at
		// most its speed, plus 0.05 of slack.
		Assert.InRange(Vector2.Distance(start.transform.position, soulObject.transform.position), 0.5f, soul.MoveSpeed + 0.05f);
		// Deactivates on landing; up to 900 frames.
		Game.FramesUntil(() => !soulObject.activeSelf, 900);
	}
}
