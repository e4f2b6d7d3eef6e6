/*
 * Enumerations for per-area and per-boss camera effect states, game languages, item slots, item
 * types and node selection modes.
 */
namespace EventsDelegatesAndEnums
{
	/// <summary>
	/// Values run from Normal at 0 in declaration order, so Cave is 1 and DeepForestCorrupt is 19.
	/// </summary>
	public enum CameraEffectState
	{
		Normal,
		Cave,
		Forest,
		CorruptForest,
		TownInterior,
		Castle,
		AutumnForest,
		Ruins,
		Desert,
		CorruptDesert,
		Lightning,
		CrystalForest,
		CrystalPrison,
		DeepForest,
		TempleForest,
		DemonTower,
		RuinBoss,
		DragonBoss,
		BabaYaga,
		DeepForestCorrupt,
	}

	/// <summary>
	/// Languages start at 1; zero is Undefined, a value no language uses.
	/// </summary>
	public enum GameLanguage
	{
		Undefined = 0,
		English = 1,
		/// <summary>
		/// Each language after English counts up from it, so French is 2 and Italian is 5.
		/// </summary>
		French,
		German,
		Spanish,
		Italian,
	}

	public enum ItemSlot
	{
		SlotA,
		SlotB,
	}

	public enum ItemType
	{
		/// <summary>
		/// BlackBlade is 0 and BlackCurse, the last item, is 25.
		/// </summary>
		BlackBlade,
		Fireball,
		IceShot,
		Lightning,
		BloodOfTheInnocent,
		EssenceOfFire,
		EssenceOfIce,
		FaerieWing,
		HeartOfTheInnocent,
		PhoenixFeather,
		RabbitFoot,
		SpinalCord,
		WispDust,
		BitOfChaos,
		Bomb,
		DemonHorn,
		JarOfEyeballs,
		PileOfGunk,
		RobotParts,
		RottenToe,
		Hourglass,
		VortexBomb,
		ChaosRitual,
		Inferno,
		Meteor,
		BlackCurse,
	}

	public enum NodeSelectionMode
	{
		PingPong,
		Looping,
		Random,
	}
}
