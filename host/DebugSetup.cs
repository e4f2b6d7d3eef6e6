// The debug console's inspector data on the game manager prefab: the loadouts that its SetLoadout
// command applies.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Appends two debug loadouts, an early-game and a late-game state, to the LoadoutStates list of
/// the RNRDebugConsole on the given game manager root.
/// </summary>
public static class DebugSetup
{
	public static void Create(GameObject aGameManagerRoot)
	{
		// The root must already carry an RNRDebugConsole. The list is appended to, not replaced,
		// so calling Create twice leaves each loadout in it twice.
		List<RNRLoadoutState> loadouts = aGameManagerRoot.GetComponent<RNRDebugConsole>().LoadoutStates;
		// ItemNames and ItemCounts are given at equal lengths, side by side: Fireball with 1, and
		// Blood of the Innocent with 3.
		loadouts.Add(new RNRLoadoutState
		{
			Name = "Early Game",
			Health = 12,
			SoulCount = 500,
			KeyCount = 1,
			ItemNames = new List<string> { "Fireball", "Blood of the Innocent" },
			ItemCounts = new List<int> { 1, 3 },
		});
		loadouts.Add(new RNRLoadoutState
		{
			Name = "Late Game",
			Health = 24,
			SoulCount = 20000,
			KeyCount = 5,
			Shield1 = true, Shield2 = true,
			Fireball1 = true, Fireball2 = true, Blade1 = true, Blade2 = true,
			Ice1 = true, Ice2 = true, Lightning1 = true, Lightning2 = true,
			HealthPotionLevel = 2,
			HasGreenAmulet = true, HasItemBag = true, HasDeadFinger = true,
			HasGodEye = true, HasTattoo = true, HasVampiricRing = true,
			ItemNames = new List<string> { "Fireball", "Black Blade", "Ice Shot", "Lightning", "Blood of the Innocent" },
			ItemCounts = new List<int> { 1, 1, 1, 1, 5 },
		});
	}
}
