/*
 * Enumerations for the achievements the game grants and the platforms it identifies.
 */
namespace EventsDelegatesAndEnums
{
	public enum RNRAchievement
	{
		/// <summary>
		/// Numbering starts at 1 and each name is one more than the one before, so DRAGON_SLAYER is
		/// 2 and THE_TRUE_MASTER is 31.
		/// </summary>
		SEED_OF_DARKNESS = 1,
		DRAGON_SLAYER,
		PESTICIDE,
		FREEDOM,
		DESECRATOR,
		BOMB_SWATTER,
		NINJA_KITTY_DEMISE,
		SPEED_DEMON,
		DEPENDENCY,
		RIVER_OF_TEARS,
		LORD_OF_DEATH,
		LORD_OF_GREED,
		EARLY_EXPLORER,
		RIDDLE_MASTER,
		ENCHANTER,
		END_BRINGER,
		WAVE_RIDER,
		CHAMPION_OF_DARKNESS,
		OTHERWORDLY_PEDDLER,
		PYROPHOBIA,
		SELF_PRESERVATIONIST,
		HOW_QUICKLY_THEY_FALL,
		BIOTECHNIC_DISASTER,
		CEPHALID_SLAUGHTER,
		BODY_TRADER,
		SATE_THE_HUNGER,
		CHAMPION_OF_LIGHT_AND_DARK,
		SOUL_COLLECTOR,
		MASTER_KEY,
		HOARDER,
		THE_TRUE_MASTER,
	}

	public enum RNRPlatform
	{
		/// <summary>
		/// StandAlone is 0.
		/// </summary>
		StandAlone,
		PS4,
		PSVita,
		iOS,
		Android,
		Xone,
	}
}
