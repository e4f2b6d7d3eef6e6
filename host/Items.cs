// The item definitions, prefabs and atlases that GlobalData hands out.
using UnityEngine;

public static class Items
{
	public static void Create(GlobalData aGlobalData)
	{
	}
}
