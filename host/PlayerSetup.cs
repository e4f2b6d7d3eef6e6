// The player, placed in each zone scene.
using UnityEngine;

public static class PlayerSetup
{
	public static void Create(RNRLevelData aLevelData)
	{
	}
}
