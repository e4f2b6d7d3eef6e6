/*
 * Drives the game through debug console commands sent with Program.Run and checks what they do to
 * the player, the save data, the zone's actors and the Steam stats. Further facts build the path
 * finder, a UI slider and the sprite-font layout directly on new GameObjects. Most tests begin
 * with EnterZone, whose Game.Start resets the engine and the static fields, so no state carries
 * over between facts. The Steam tests call WatchSteam before entering, and its list fills with
 * achievement names as Steam's stored callbacks arrive.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;
using Achievement = EventsDelegatesAndEnums.RNRAchievement;

public class ConsoleTests
{
	/// <summary>
	/// A fresh game with a new save in slot 1, taken to aZone by the console's LoadLevel.
	/// </summary>
	private static RNRPlayer EnterZone(string aZone)
	{
		Game.Start();
		// Slot 1 gets its new save before the zone loads. The assert fails the test here, rather
		// than in a later check, if 60 frames were not enough to finish loading.
		RNRSaveDataHandler.CreateNewSave(1, false);
		Program.Run("console LoadLevel " + aZone);
		Game.Frames(60);
		Assert.Equal(aZone, Application.loadedLevelName);
		return GlobalData.Player;
	}

	/// <summary>
	/// A fresh Steam account; the names of the achievements Steam reports stored go into the list.
	/// </summary>
	private static List<string> WatchSteam()
	{
		// The true argument clears achievements as well as stats, so a name stored in an earlier
		// test cannot show up in the returned list.
		SteamUserStats.ResetAllStats(true);
		List<string> stored = new List<string>();
		Callback<UserAchievementStored_t>.Create(aStored => stored.Add(aStored.m_rgchAchievementName));
		return stored;
	}

	[Fact]
	public void ConsoleLoadsAZoneGivesSoulsAndMovesThePlayer()
	{
		RNRPlayer player = EnterZone(HostGame.FirstZone);
		Assert.False(GlobalData.DebugConsole.IsConsoleOpen);     // LoadLevel closes it

		// The x = 3 check holds only because the player enters the first zone at x = 0. The
		// console stays open after these commands, so input stays blocked until BackQuote.
		Program.Run("console give souls 250");
		Program.Run("console MovePlayer Right 3");
		Assert.Equal(250, player.Inventory.SoulCount);
		Assert.Equal(3f, player.transform.position.x);
		Assert.False(RNRGameManager.IsAllowInput);                // the open console holds the input
		Program.Press(KeyCode.BackQuote);
		Assert.True(RNRGameManager.IsAllowInput);
	}

	[Fact]
	public void LoadoutAndSaveCommandsApplyByNameIgnoringCase()
	{
		RNRPlayer player = EnterZone(HostGame.FirstZone);
		// The loadout is named "Boss Rush". The first SetLoadout matches it only by ignoring case,
		// and the second matches it exactly. Each one adds its 100 souls (100 + 100 = 200) but
		// sets health, which stays 30.
		GlobalData.DebugConsole.LoadoutStates.Add(new RNRLoadoutState { Name = "Boss Rush", Health = 30, SoulCount = 100, HasGodEye = true });

		Program.Run("console SetLoadout boss RUSH");
		Program.Run("console SetLoadout Boss Rush");
		Program.Run("console CorruptZone " + HostGame.FirstZone);
		Program.Run("console AddSaveString BridgeLowered");
		// The unknown command runs last. The asserts below pass only if it neither throws nor
		// undoes the earlier effects.
		Program.Run("console NoSuchCommand 5");
		Assert.Equal(30, player.MaxHealth);
		Assert.Equal(30, player.Health);
		Assert.Equal(200, player.Inventory.SoulCount);            // souls add up, twice
		Assert.True(player.HasGodEye);
		// The list holds the zone once, so CorruptZone records it one time.
		Assert.Equal(new List<string> { HostGame.FirstZone }, GlobalData.Instance.ActiveSaveData.CorruptZones);
		Assert.Contains("BridgeLowered", GlobalData.Instance.ActiveSaveData.LevelProperties);
	}

	[Fact]
	public void KillEnemiesKillsEveryActorButThePlayer()
	{
		EnterZone(HostGame.FirstZone);
		// The field zone has enemies. The list is taken before the command, so the check covers
		// exactly the non-Player actors present at that moment.
		RNRGameManager.LoadLevelImmediate(Enemies.FieldZone, "Start");
		Game.Frames(60);
		List<RNRActor> enemies = RNRActor.Actors.Where(aActor => aActor.tag != "Player").ToList();
		Assert.NotEmpty(enemies);

		Program.Run("console Kill Enemies");
		Assert.All(enemies, aEnemy => Assert.Equal(0, aEnemy.HealthComponent.HitPoints));
		Assert.True(GlobalData.Player.HealthComponent.HitPoints > 0);
	}

	[Fact]
	public void SoulsGainedUnlockAnAchievementThatSteamStores()
	{
		List<string> stored = WatchSteam();
		EnterZone(HostGame.FirstZone);

		// The souls given equal TotalSoulAchievementValue. After WatchSteam's reset, the Souls
		// stat must equal that same amount.
		Program.Run("console Give Souls " + RNRAchievementHandler.TotalSoulAchievementValue);
		Game.Frames(1);
		Assert.Contains("Lord of Greed", stored);
		int souls;
		Assert.True(SteamUserStats.GetStat("Souls", out souls));
		Assert.Equal(RNRAchievementHandler.TotalSoulAchievementValue, souls);
	}

	[Fact]
	public void AchievementLockedByAFailedChallengeIsNotGivenUntilTheNextLevel()
	{
		List<string> stored = WatchSteam();
		RNRPlayer player = EnterZone(HostGame.FirstZone);
		// The checker is built by hand and started with the BeginTrophyLock message. One fire hit
		// then locks PYROPHOBIA, so of the two GiveAchievement calls only Dragon Slayer reaches
		// Steam.
		RNRLockAchievementOnDamage checker = new GameObject("Checker").AddComponent<RNRLockAchievementOnDamage>();
		checker.HealthComponent = player.HealthComponent;
		checker.DamageToAvoid = EventsDelegatesAndEnums.DamageType.Fire;
		checker.Achievement = Achievement.PYROPHOBIA;
		checker.SendMessage("BeginTrophyLock");
		player.HealthComponent.TakeDamage(new RNRDamageInfo { DamageType = EventsDelegatesAndEnums.DamageType.Fire });

		RNRAchievementHandler.GiveAchievement(Achievement.PYROPHOBIA);
		RNRAchievementHandler.GiveAchievement(Achievement.DRAGON_SLAYER);
		Program.Run("console Give Souls 1");                      // a stat change stores the stats
		Game.Frames(1);
		Assert.Equal(new List<string> { "Dragon Slayer" }, stored);

		// Loading a level lifts the lock, so the same GiveAchievement call now stores Pyrophobia
		// after Dragon Slayer.
		Program.Run("console LoadLevel " + HostGame.FirstZone);
		Game.Frames(60);
		RNRAchievementHandler.GiveAchievement(Achievement.PYROPHOBIA);
		Program.Run("console Give Souls 1");
		Game.Frames(1);
		Assert.Equal(new List<string> { "Dragon Slayer", "Pyrophobia" }, stored);
	}

	private static PathNodeLite Node(int aIndex, float aX, float aY, params int[] aConnected)
	{
		// A node links only to the indexes in its own Connected list, so a link is one-way unless
		// both nodes list each other.
		return new PathNodeLite { Index = aIndex, Position = new Vector3(aX, aY, 0f), Connected = aConnected.ToList() };
	}

	[Fact]
	public void AStarFindsTheShortestPathAndNoneAgainstAOneWayLink()
	{
		AStarLite astar = new GameObject("AStar").AddComponent<AStarLite>();
		PathNodeLite a = Node(0, 0f, 0f, 1, 2);
		PathNodeLite near = Node(1, 1f, 1f, 0, 3);
		PathNodeLite far = Node(2, 0f, 6f, 0, 3);
		PathNodeLite end = Node(3, 2f, 0f, 1, 2);
		PathNodeLite island = Node(4, 5f, 0f, 3);   // links to end; nothing links to it
		astar.PathNodeNetwork = new[] { a, near, far, end, island };

		// From a to end, going through near costs 1.41 + 1.41 = 2.83. Going through far costs 6 +
		// 6.32 = 12.32, so the path takes near. Nothing lists island, so no path reaches it, but
		// its own link to end lets a path start from it.
		Assert.Equal(new[] { a, near, end }, astar.FindPath(a, end, 0.5f, 0, false));
		Assert.Null(astar.FindPath(a, island, 0.5f, 0, false));
		Assert.Equal(new[] { island, end, near, a }, astar.FindPath(island, a, 0.5f, 0, false));
	}

	[Fact]
	public void SliderStaysWithinItsBoundsAndReportsOnlyRealChanges()
	{
		RNRUISlider slider = new GameObject("Slider").AddComponent<RNRUISlider>();
		slider.Handle = new GameObject("Handle").transform;
		// Two increments count only one change, so the first increase already reaches the maximum
		// 1. The second is clamped and reports nothing. The handle's x follows the value: 100 at 1
		// and -100 at 0.
		slider.SetupSlider(0.5f, 0f, 1f, 2);
		int changes = 0;
		slider.ValueChanged += () => changes++;

		slider.IncreaseByIncrement();
		slider.IncreaseByIncrement();
		Assert.Equal(1f, slider.CurrentValue);
		Assert.Equal(1, changes);
		Assert.Equal(100f, slider.Handle.localPosition.x);

		// Decreasing by 5 clamps the value at 0 and counts as the second change. With
		// IsAllowChange false, the increment neither moves the value nor counts a change.
		slider.DecreaseByAmount(5f);
		Assert.Equal(0f, slider.CurrentValue);
		Assert.Equal(-100f, slider.Handle.localPosition.x);

		slider.IsAllowChange = false;
		slider.IncreaseByIncrement();
		Assert.Equal(0f, slider.CurrentValue);
		Assert.Equal(2, changes);
	}

	[Fact]
	public void SpriteFontLayoutWrapsWordsToTheWidth()
	{
		// The stand-in font's glyphs are 10 wide and 20 tall: ten to a line of 100.
		RNRSpriteFontLayout layout = new GameObject("Text").AddComponent<exSpriteFont>().gameObject.AddComponent<RNRSpriteFontLayout>();
		layout.MaxWidth = 100f;
		layout.MaxHeight = 70f;

		// "one two three" would be 13 glyphs, so the line breaks before "three". "three four" is
		// exactly 10 and fits. "extraordinarily" is 15 glyphs and is kept whole. Four lines of 20
		// make a height of 80, which is over MaxHeight 70, so the text spills over.
		layout.SetText("one two three four five six extraordinarily");
		Assert.Equal("one two\nthree four\nfive six\nextraordinarily", layout.Text);
		Assert.Equal(80f, layout.Height);
		Assert.True(layout.IsSpillingOver);

		// "short" fits on one line, so SetText clears IsSpillingOver again.
		layout.SetText("short");
		Assert.Equal("short", layout.Text);
		Assert.False(layout.IsSpillingOver);
	}
}
