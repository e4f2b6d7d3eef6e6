// The puzzles, NPCs and zone exits of the zone scenes.
using UnityEngine;

public static class Puzzles
{
	public static void Create(RNRLevelData aLevelData)
	{
	}
}
