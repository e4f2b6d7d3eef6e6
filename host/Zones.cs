// The zone scenes: any level name other than the main menu and the intro.
using UnityEngine;

public static class Zones
{
	public static void BuildZone(string aLevelName)
	{
		RNRLevelData levelData = HostGame.LevelData(aLevelName);
		GameObject entrance = Build.Obj("Entrance");
		levelData.Entrances.Add(new RNRLevelEntrance { Name = "Start", Transform = entrance.transform });
		// Where the world map's merchant teleport arrives.
		levelData.Entrances.Add(new RNRLevelEntrance { Name = "Merchant", Transform = entrance.transform });
		// Set dressing that the debug console's TurnOn command switches.
		Build.Obj("SetDressing");
		// Sends the contacts that the physics stand-in does not.
		Build.Add<Contacts>("Contacts", null);
		PlayerSetup.Create(levelData);
		Enemies.Create(levelData);
		Puzzles.Create(levelData);
		Npcs.Create(levelData);
	}
}
