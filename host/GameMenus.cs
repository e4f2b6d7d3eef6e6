// The in-game panel prefabs: pause, inventory, world map, shop, upgrades, donations, conversations.
using UnityEngine;

public static class GameMenus
{
	public static void Create(GlobalData aGlobalData)
	{
	}
}
