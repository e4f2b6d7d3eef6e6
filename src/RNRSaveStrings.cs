/*
 * Defines the string keys that the level initializers pass to SaveProperty and HasProperty, one
 * key per progress flag such as a door opened, a puzzle solved, a cutscene played or a boss
 * destroyed. Callers read the fields through the class name. A flag is identified by the literal
 * value, not by the field name, and several literals differ from their field names, so a lookup
 * must use the field or the exact literal.
 */
using UnityEngine;

/// <summary>
/// The fields are static readonly rather than const, so callers read the literals from this class
/// at run time instead of having them copied in when the caller compiles.
/// </summary>
public class RNRSaveStrings
{
	/// <summary>
	/// Stored as "FirstNihilCinDone", without the WM_Starting_ prefix that the field name carries.
	/// The second and third Nihil keys and the first Amon key below follow the same pattern, while
	/// their neighbours keep the full prefix.
	/// </summary>
	public static readonly string WM_Starting_FirstNihilCinDone = "FirstNihilCinDone";
	public static readonly string WM_Starting_SecondNihilCinDone = "SecondNihilCinDone";
	public static readonly string WM_Starting_BombDoorOpen = "WM_Starting_BombDoorOpen";
	public static readonly string WM_Starting_ThirdNihilCinDone = "ThirdNihilCinDone";
	public static readonly string WM_Starting_Corrupt_TimedSwitch_Solved = "WM_Starting_Corrupt_TimedSwitch_Solved";
	public static readonly string WM_Starting_FirstAmonCinDone = "FirstAmonCinDone";
	/// <summary>
	/// Six independent keys, one per meeting; this class sets no order between them.
	/// </summary>
	public static readonly string WM_Starting_BabaYagaFirstMeetingDone = "WM_Starting_BabaYagaFirstMeetingDone";
	public static readonly string WM_Starting_BabaYagaSecondMeetingDone = "WM_Starting_BabaYagaSecondMeetingDone";
	public static readonly string WM_Starting_BabaYagaThirdMeetingDone = "WM_Starting_BabaYagaThirdMeetingDone";
	public static readonly string WM_Starting_BabaYagaForthMeetingDone = "WM_Starting_BabaYagaForthMeetingDone";
	public static readonly string WM_Starting_BabaYagaFifthMeetingDone = "WM_Starting_BabaYagaFifthMeetingDone";
	public static readonly string WM_Starting_BabaYagaSixthMeetingDone = "WM_Starting_BabaYagaSixthMeetingDone";
	public static readonly string WM_Starting_FlakGhost = "WM_Starting_FlakGhost";
	public static readonly string WM_Town_NihilCinDone = "WM_Town_NihilCinDone";
	public static readonly string WM_Town_SallyCinDone = "WM_Town_SallyCinDone";
	/// <summary>
	/// The corrupt south desert initializer checks this flag and destroys its Ogrim object until
	/// the flag exists.
	/// </summary>
	public static readonly string WM_Town_OgrimCinDone = "WM_Town_OgrimCinDone";
	public static readonly string WM_Town_AmuletTaken = "WM_Town_AmuletTaken";
	public static readonly string WM_Town_SouthGateOpen = "WM_Town_SouthGateOpen";
	public static readonly string WM_Town_WestGateOpen = "WM_Town_WestGateOpen";
	public static readonly string WM_Town_EastGateOpen = "WM_Town_EastGateOpen";
	public static readonly string WM_Town_MunstGhost = "WM_Town_MunstGhost";
	public static readonly string WM_Castle_GateOneOpen = "WM_Castle_GateOneOpen";
	public static readonly string WM_Castle_GateTwoOpen = "WM_Castle_GateTwoOpen";
	public static readonly string WM_Castle_WestDoorOpen = "WM_Castle_WestDoorOpen";
	/// <summary>
	/// The literal is "WM_CastleWavespawnerFinished", with no underscore after Castle, unlike the
	/// field name.
	/// </summary>
	public static readonly string WM_Castle_WavespawnerFinished = "WM_CastleWavespawnerFinished";
	public static readonly string WM_Castle_CaveShortCutOpen = "WM_Castle_CaveShortCutOpen";
	public static readonly string WM_Castle_WestShortCutOpen = "WM_Castle_WestShortCutOpen";
	public static readonly string WM_Castle_ShrineShortCutOpen = "WM_Castle_ShrineShortCutOpen";
	public static readonly string WM_Castle_EastShortCutOpen = "WM_Castle_EastShortCutOpen";
	public static readonly string WM_Castle_BombPuzzleSolved = "WM_Castle_BombPuzzleSolved";
	public static readonly string WM_Castle_JonaGhost = "WM_Castle_JonaGhost";
	public static readonly string DUN_CAS_SecondAmonCinDone = "DUN_CAS_SecondAmonCinDone";
	public static readonly string DUN_CAS_ShortCutOpen = "DUN_CAS_ShortCutOpen";
	public static readonly string DUN_CAS_MonsterSwitchPressed = "DUN_CAS_MonsterSwitchPressed";
	public static readonly string DUN_CAS_FirstWaveSpawnerFinished = "DUN_CAS_FirstWaveSpawnerFinished";
	public static readonly string DUN_CAS_BombWallOpen = "DUN_CAS_BombWallOpen";
	public static readonly string DUN_CAS_WizardDoorOpen = "DUN_CAS_WizardDoorOpen";
	public static readonly string DUN_CAS_FirstPuzzleSolved = "DUN_CAS_FirstPuzzleSolved";
	/// <summary>
	/// The castle boss initializer reads this flag to open the exit and remove the boss. That class
	/// writes it at save time only when the player's inventory holds "Lightning".
	/// </summary>
	public static readonly string DUN_Castle_AmonDestroyed = "DUN_Castle_AmonDestroyed";
	/// <summary>
	/// Stored as the bare "SplitFireSolved", without the WM_Field_ prefix.
	/// </summary>
	public static readonly string WM_Field_SplitFireSolved = "SplitFireSolved";
	public static readonly string WM_Field_CanCanGhost = "WM_Field_CanCanGhost";
	public static readonly string WM_Field_SallyGhost = "WM_Field_SallyGhost";
	public static readonly string WM_FieldCorrupt_RiddleSolved = "WM_FieldCorrupt_RiddleSolved";
	/// <summary>
	/// Five independent meeting keys, parallel to the six BabaYaga ones above.
	/// </summary>
	public static readonly string WM_Field_WizardFirstMeetingDone = "WM_Field_WizardFirstMeetingDone";
	public static readonly string WM_Field_WizardSecondMeetingDone = "WM_Field_WizardSecondMeetingDone";
	public static readonly string WM_Field_WizardThirdMeetingDone = "WM_Field_WizardThirdMeetingDone";
	public static readonly string WM_Field_WizardForthMeetingDone = "WM_Field_WizardForthMeetingDone";
	public static readonly string WM_Field_WizardFifthMeetingDone = "WM_Field_WizardFifthMeetingDone";
	/// <summary>
	/// Shared by the plain and corrupt south desert initializers: both open their shortcut door
	/// from it, and both write it from SaveShortCutOpenStat.
	/// </summary>
	public static readonly string WM_DesertSouth_CavePuzzleSolved = "WM_DesertSouth_CavePuzzleSolved";
	/// <summary>
	/// Written by the plain south desert initializer whenever ice door A is open at save time.
	/// </summary>
	public static readonly string WM_DesertSouth_CorruptPassOpen = "WM_DesertSouth_CorruptPassOpen";
	public static readonly string WM_DesertSouth_OgrimGhost = "WM_DesertSouth_OgrimGhost";
	public static readonly string WM_DesertNorth_WaveSpawnerComplete = "WM_DesertNorth_WaveSpawnerComplete";
	public static readonly string WM_DesertNorth_CavePuzzleSolved = "WM_DesertNorth_CavePuzzleSolved";
	public static readonly string WM_DesertNorth_NilesGhost = "WM_DesertNorth_NilesGhost";
	public static readonly string WM_DesertNorth_SallyMet = "WM_DesertNorth_SallyMet";
	/// <summary>
	/// The main-area lightning initializer writes the first five of these keys, and the boss-room
	/// initializer reads and writes GuardianDestroyed.
	/// </summary>
	public static readonly string DUN_Lightning_EnteredDungeon = "DUN_Lightning_EnteredDungeon";
	public static readonly string DUN_Lightning_FirstShortCutOpen = "DUN_Lightning_FirstShortCutOpen";
	public static readonly string DUN_Lightning_CentralWaveSpawnerComplete = "DUN_Lightning_CentralWaveSpawnerComplete";
	public static readonly string DUN_Lightning_SuperJuggDefeated = "DUN_Lightning_SuperJuggDefeated";
	public static readonly string DUN_Lightning_TeleporterRevealed = "DUN_Lightning_TeleporterRevealed";
	public static readonly string DUN_Lightning_GuardianDestroyed = "DUN_Lightning_GuardianDestroyed";
	/// <summary>
	/// One key serves both cliff variants. The plain and corrupt cliff initializers each read and
	/// write it, and their messenger methods write the same raw literal, so once either zone sets
	/// it the crystal wall loads open in both.
	/// </summary>
	public static readonly string WM_Cliff_CrystalGateOpen = "WM_Cliff_CrystalGateOpen";
	public static readonly string WM_Cliff_HinksGhost = "WM_Cliff_HinksGhost";
	/// <summary>
	/// Unlike the crystal gate, the south-east puzzle and the cave fire gate keep separate plain
	/// and Corrupt keys, so solving one variant leaves the other closed.
	/// </summary>
	public static readonly string WM_Cliff_SouthEastPuzzleSolved = "WM_Cliff_SouthEastPuzzleSolved";
	public static readonly string WM_CliffCorrupt_SouthEastPuzzleSolved = "WM_CliffCorrupt_SouthEastPuzzleSolved";
	public static readonly string WM_CliffCorrupt_DemonFed = "WM_CliffCorrupt_DemonFed";
	public static readonly string WM_CliffCaveFireGate = "WM_CliffCaveFireGate";
	public static readonly string WM_CliffCaveFireGateCorrupt = "WM_CliffCaveFireGateCorrupt";
	/// <summary>
	/// The plain and corrupt tower puzzles are tracked apart, as are the grid puzzles further down.
	/// </summary>
	public static readonly string WM_CrystalForest_TowerPuzzleSolved = "WM_CrystalForest_TowerPuzzleSolved";
	public static readonly string WM_CrystalForestCorrupt_TowerPuzzleSolved = "WM_CrystalForestCorrupt_TowerPuzzleSolved";
	public static readonly string WM_CrystalForest_ShrineGateOpen = "WM_CrystalForest_ShrineGateOpen";
	/// <summary>
	/// Together with DUN_Crystal_BossDestroyed and WM_CrystalForest_SallyCinDone, this key selects
	/// which cutscene setup the crystal forest initializer shows. Its coroutine writes this key
	/// before it starts the prison-exit cutscene.
	/// </summary>
	public static readonly string WM_CrystalForest_CrystalPrisonExitCinDone = "WM_CrystalForest_CrystalPrisonExitCinDone";
	public static readonly string WM_CrystalForest_SallyCinDone = "WM_CrystalForest_SallyCinDone";
	public static readonly string WM_CrystalForest_HillPuzzleSolved = "WM_CrystalForest_HillPuzzleSolved";
	public static readonly string WM_CrystalForest_ClaireGhost = "WM_CrystalForest_ClaireGhost";
	public static readonly string WM_CrystalForestCorrupt_WaveSpawnerComplete = "WM_CrystalForestCorrupt_WaveSpawnerComplete";
	public static readonly string DUN_Crystal_BossDestroyed = "DUN_Crystal_BossDestroyed";

	public static readonly string WM_DeepForest_SpeedPuzzleSolved = "WM_DeepForest_SpeedPuzzleSolved";
	public static readonly string WM_DeepForest_WaypointOpen = "WM_DeepForest_WaypointOpen";
	public static readonly string WM_DeepForest_GridPuzzleSolved = "WM_DeepForest_GridPuzzleSolved";
	public static readonly string WM_DeepForestCorrupt_GridPuzzleSolved = "WM_DeepForestCorrupt_GridPuzzleSolved";
	public static readonly string WM_DeepForestCorrupt_AmuletCharged = "WM_DeepForestCorrupt_AmuletCharged";
	public static readonly string WM_DeepForestCorrupt_LestraGhost = "WM_DeepForestCorrupt_LestraGhost";
	public static readonly string WM_DeepForestCorrupt_SallyResurrected = "WM_DeepForestCorrupt_SallyResurrected";
	public static readonly string WM_DeepForestCorrupt_WaveSpawnerComplete = "WM_DeepForestCorrupt_WaveSpawnerComplete";
	public static readonly string WM_DeepForestCorrupt_ShortCutOpen = "WM_DeepForestCorrupt_ShortCutOpen";
	public static readonly string WM_DeepForest_DemonBookRead = "WM_DeepForest_DemonBookRead";
	public static readonly string WM_DeepForest_IceDoorAOpen = "WM_DeepForest_IceDoorAOpen";
	public static readonly string WM_DeepForest_IceDoorBOpen = "WM_DeepForest_IceDoorBOpen";

	public static readonly string DUN_ForestTemple_BombSwitchOnePressed = "DUN_ForestTemple_BombSwitchOnePressed";
	public static readonly string DUN_ForestTemple_BombSwitchTwoPressed = "DUN_ForestTemple_BombSwitchTwoPressed";
	public static readonly string DUN_ForestTemple_BombSwitchThreePressed = "DUN_ForestTemple_BombSwitchThreePressed";
	public static readonly string DUN_ForestTemple_BombSwitchFourPressed = "DUN_ForestTemple_BombSwitchFourPressed";
	public static readonly string DUN_ForestTemple_ShortCutOpen = "DUN_ForestTemple_ShortCutOpen";
	/// <summary>
	/// Set at save time when the first primary door is open. On load it opens all four primary
	/// doors and the light door and hides both Lestra objects.
	/// </summary>
	public static readonly string DUN_ForestTemple_BossWayOpen = "DUN_ForestTemple_BossWayOpen";
	public static readonly string DUN_ForestTemple_FirstGateOpen = "DUN_ForestTemple_FirstGateOpen";
	public static readonly string DUN_ForestTemple_SecondGateOpen = "DUN_ForestTemple_SecondGateOpe";
	public static readonly string DUN_ForestTemple_MiniBossDefeated = "DUN_ForestTemple_MiniBossDefeated";
	public static readonly string DUN_ForestTemple_SouthEastSecretOpen = "DUN_ForestTemple_SouthEastSecretOpen";
	public static readonly string DUN_ForestTemple_SouthWestSecretOpen = "DUN_ForestTemple_SouthWestSecretOpen";
	public static readonly string DUN_ForestTemple_GoddessDestroyed = "DUN_ForestTemple_GoddessDestroyed";
	public static readonly string DUN_ForestTemple_Banished = "DUN_ForestTemple_Banished";

	/// <summary>
	/// Demon tower keys, one per shortcut, door or defeated enemy. Each is a separate flag, grouped
	/// only by the shared prefix.
	/// </summary>
	public static readonly string DUN_DemonTower_StartingRoomEastShortCutOpen = "DUN_DemonTower_StartingRoomEastShortCutOpen";
	public static readonly string DUN_DemonTower_StartingRoomWestShortCutOpen = "DUN_DemonTower_StartingRoomWestShortCutOpen";
	public static readonly string DUN_DemonTower_CentralRoomEastShortCutOpen = "DUN_DemonTower_CentralRoomEastShortCutOpen";
	public static readonly string DUN_DemonTower_CentralRoomWestShortCutOpen = "DUN_DemonTower_CentralRoomWestShortCutOpen";
	public static readonly string DUN_DemonTower_CentralRoomNorthShortCutOpen = "DUN_DemonTower_CentralRoomNorthShortCutOpen";
	public static readonly string DUN_DemonTower_CentralRoomSouthShortCutOpen = "DUN_DemonTower_CentralRoomSouthShortCutOpen";
	public static readonly string DUN_DemonTower_LightningRoomNorthShortCutOpen = "DUN_DemonTower_LightningRoomNorthShortCutOpen";
	public static readonly string DUN_DemonTower_LightningRoomWestShortCutOpen = "DUN_DemonTower_LightningRoomWestShortCutOpen";
	public static readonly string DUN_DemonTower_LightningRoomEastGateCutOpen = "DUN_DemonTower_LightningRoomEastGateCutOpen";
	public static readonly string DUN_DemonTower_WestShortCutOpen = "DUN_DemonTower_WestShortCutOpen";
	public static readonly string DUN_DemonTower_EastLargeShortCutOpen = "DUN_DemonTower_EastLargeShortCutOpen";
	public static readonly string DUN_DemonTower_MiniBossDefeated = "DUN_DemonTower_MiniBossDefeated";
	public static readonly string DUN_DemonTower_TentacleDestroyed = "DUN_DemonTower_TentacleDestroyed";
	public static readonly string DUN_DemonTower_BossDoorOpen = "DUN_DemonTower_BossDoorOpen";

	/// <summary>
	/// A bare key with no zone prefix.
	/// </summary>
	public static readonly string Freed = "Freed";

	//backup of soul ending
	public static readonly string HasSallySoul = "HasSallySoul";
	public static readonly string LostSallySoul = "LostSallySoul";
}
