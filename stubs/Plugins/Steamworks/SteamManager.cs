// Stand-in for the Steamworks.NET plugin's SteamManager: the in-memory Steam client of
// SteamUserStats.cs needs no start-up, so it is always initialized.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized
	{
		get { return true; }
	}
}
