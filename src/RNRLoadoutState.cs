using System;
using System.Collections.Generic;

/// <summary>
/// A named set of player stats, items and upgrades that the debug console's SetLoadout applies.
/// Filled in the inspector; ItemCounts is indexed in step with ItemNames.
/// </summary>
[Serializable]
public class RNRLoadoutState
{
    public string Name = string.Empty;
    public int Health = 10;
    public int SoulCount = 0;
    public int KeyCount = 0;

    public bool HasShield = true;
    public bool Shield1 = false;
    public bool Shield2 = false;
    public bool Fireball1 = false;
    public bool Fireball2 = false;
    public bool Blade1 = false;
    public bool Blade2 = false;
    public bool Ice1 = false;
    public bool Ice2 = false;
    public bool Lightning1 = false;
    public bool Lightning2 = false;
    public int HealthPotionLevel = 0;

    public bool HasGreenAmulet = false;
    public bool HasItemBag = false;
    public bool HasDeadFinger = false;
    public bool HasGodEye = false;
    public bool HasTattoo = false;
    public bool HasVampiricRing = false;

    public List<string> ItemNames = new List<string>();
    public List<int> ItemCounts = new List<int>();
}
