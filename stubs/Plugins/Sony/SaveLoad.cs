// Stand-in for Sony's PS4 saved-game plugin (Sony.PS4.SavedGame): there is no console save service
// here, so a load request finds nothing to load, returns at once and leaves the service idle.
namespace Sony.PS4.SavedGame
{
	public static class Main
	{
		public static void Initialise() { }

		public static void Update() { }
	}

	public static class SaveLoad
	{
		public struct SavedGameSlotParams
		{
			public int userId;
			public string titleId;
			public string dirName;
			public string fileName;
			public long sizeKiB;
		}

		public static bool IsBusy
		{
			get { return false; }
		}

		public static void LoadGame(SavedGameSlotParams aSlotParams, bool aUseDialogs) { }
	}
}
