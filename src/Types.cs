/// <summary>
/// Enumerations for color variants, core attack kinds, and a none, hung-over or recovering state.
/// </summary>
public enum ColorType
{
	Normal, Crystal, Corrupt, Rack
}

public enum CoreAttackType
{
	Bombs, Launcher1, Launcher2, Betties
}

public enum HangoverState
{
	None, HungOver, Recovering
}
