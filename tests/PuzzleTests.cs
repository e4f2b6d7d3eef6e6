using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Zone changes and the forest temple's puzzles, played from a save loaded in slot 1: the player
/// is moved with the debug console's MovePlayer command, and the host's contacts send what he
/// touches.
/// </summary>
public class PuzzleTests
{
	private static readonly TextWriter Stdout = Console.Out;
	private static StringWriter _output;

	/// <summary>
	/// A game loaded from slot 1, whose save stands at aExit of aZone with aKeys keys.
	/// </summary>
	private static RNRPlayer LoadInto(string aZone, string aExit, int aKeys = 0)
	{
		_output = new StringWriter();
		Console.SetOut(_output);
		return Game.LoadSave(new RNRGameSave { CurrentZoneName = aZone, LastExit = aExit, KeyCount = aKeys });
	}

	/// <summary>
	/// Moves the player with the debug console to aTarget (in whole units), then runs aFrames.
	/// </summary>
	private static void MoveTo(Vector3 aTarget, int aFrames = 30)
	{
		Vector3 delta = aTarget - GlobalData.Player.transform.position;
		if (Mathf.RoundToInt(delta.x) != 0)
			Program.TypeConsole("MovePlayer " + (delta.x > 0 ? "Right " : "Left ") + Mathf.Abs(Mathf.RoundToInt(delta.x)));
		if (Mathf.RoundToInt(delta.y) != 0)
			Program.TypeConsole("MovePlayer " + (delta.y > 0 ? "Up " : "Down ") + Mathf.Abs(Mathf.RoundToInt(delta.y)));
		Program.Press(KeyCode.BackQuote);
		Game.Frames(aFrames);
	}

	private static T Find<T>(string aName) where T : Component
	{
		return GameObject.Find(aName).GetComponent<T>();
	}

	private static void AssertNoExceptions()
	{
		Console.SetOut(Stdout);
		Assert.DoesNotContain("Exception", _output.ToString());
	}

	[Fact]
	public void ExitLeadsToMatchingEntranceAndAutosaves()
	{
		LoadInto(HostGame.FirstZone, "Start");
		MoveTo(new Vector3(-12f, 0f, 0f), 120);

		Assert.Equal(Puzzles.Field, Application.loadedLevelName);
		Assert.Equal(new Vector3(40f, 0f, 0f), GlobalData.Player.transform.position);
		RNRGameSave saved = RNRSaveDataHandler.LoadGame(1);
		Assert.Equal(Puzzles.Field, saved.CurrentZoneName);
		Assert.Equal("StartingZone", saved.LastExit);
		AssertNoExceptions();
	}

	[Fact]
	public void SwitchOpensShortcutDoorWhichStaysOpenOnReturn()
	{
		LoadInto(Puzzles.ForestTemple, "Field");
		Assert.False(Find<RNRForestTempleDoor>("ShortCutDoor").IsOpen);
		MoveTo(new Vector3(6f, 0f, 0f));
		Assert.True(Find<RNRForestTempleDoor>("ShortCutDoor").IsOpen);

		MoveTo(new Vector3(0f, -8f, 0f), 120);          // the exit to the field
		Assert.Equal(Puzzles.Field, Application.loadedLevelName);
		MoveTo(new Vector3(0f, 40f, 0f), 150);          // the field's teleporter to the temple
		Assert.Equal(Puzzles.ForestTemple, Application.loadedLevelName);
		Assert.Equal(new Vector3(0f, -4f, 0f), GlobalData.Player.transform.position);
		Assert.True(Find<RNRForestTempleDoor>("ShortCutDoor").IsOpen);
		AssertNoExceptions();
	}

	[Fact]
	public void KeyDoorStopsThePlayerUntilTheLockSpendsAKeyToOpenIt()
	{
		RNRPlayer player = LoadInto(Puzzles.ForestTemple, "Field");
		MoveTo(new Vector3(-6f, 0f, 0f));
		Game.Hold(KeyCode.W, 60);
		Assert.False(Find<RNRDoor>("KeyDoor").IsOpen);
		Assert.InRange(player.transform.position.y, 1f, 1.2f);   // against the door at 2

		MoveTo(new Vector3(0f, -4f, 0f));
		Program.TypeConsole("Give Key 1");
		MoveTo(new Vector3(-6f, 0f, 0f));
		Game.Hold(KeyCode.W, 120);
		Assert.True(Find<RNRDoor>("KeyDoor").IsOpen);
		Assert.Equal(0, player.Inventory.KeyCount);
		Assert.True(player.transform.position.y > 3f);
		AssertNoExceptions();
	}

	[Fact]
	public void LitBeamReflectedOntoTheLightSwitchOpensTheLightDoorToWalkThrough()
	{
		RNRPlayer player = LoadInto(Puzzles.ForestTemple, "Field");
		RNRForestTempleDoor door = Find<RNRForestTempleDoor>("PrimaryLightDoor");
		Assert.False(door.IsOpen);
		Game.FramesUntil(() => door.IsOpen, 300);          // once both beams have grown
		MoveTo(new Vector3(-14f, 17f, 0f));
		Game.Hold(KeyCode.W, 120);                         // its collider goes once it has opened
		Assert.True(player.transform.position.y > 19f);     // through the door at 18
		AssertNoExceptions();
	}

	[Fact]
	public void RoomSwitchTurnsTheRoomsOneSlot()
	{
		LoadInto(Puzzles.ForestTemple, "Field");
		RNRRotatingRoomManager manager = RNRRotatingRoomManager.Instance;
		Vector3 slot3 = manager.RotatingRooms[3].transform.position;
		Assert.False(manager.CentralDoorEast.IsOpen);

		MoveTo(new Vector3(42f, -2f, 0f), 300);
		Assert.Equal(1, manager.CurrentState);
		Assert.Equal(slot3, manager.RotatingRooms[2].transform.position);
		Assert.True(manager.CentralDoorEast.IsOpen);
		Assert.True(manager.RotatingRooms[2].WestDoor.IsOpen);
		Assert.True(Vector3.Distance(manager.MinimapPositions[1].position, manager.RoomDial.RoomIcons[0].position) < 0.01f);
		AssertNoExceptions();
	}

	[Fact]
	public void TrapTriggerBroadcastsToTheSpikes()
	{
		LoadInto(Puzzles.ForestTemple, "Field");
		RNRSpikeObject[] spikes = GameObject.Find("SpikeTrap").GetComponentsInChildren<RNRSpikeObject>();
		MoveTo(new Vector3(0f, 6f, 0f));
		Assert.All(spikes, aSpike => Assert.True(aSpike.IsUp));
		MoveTo(new Vector3(0f, -4f, 0f));
		Assert.All(spikes, aSpike => Assert.False(aSpike.IsUp));
		AssertNoExceptions();
	}
}
