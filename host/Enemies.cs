// The enemies and bosses of the zone scenes.
using UnityEngine;

public static class Enemies
{
	public static void Create(RNRLevelData aLevelData)
	{
	}
}
