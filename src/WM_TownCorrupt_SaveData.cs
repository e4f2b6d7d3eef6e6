/*
 * Adds no members, so this zone uses RNRLevelInitializer's behaviour unchanged.
 */
using UnityEngine;

using EventsDelegatesAndEnums;

public class WM_TownCorrupt_SaveData : RNRLevelInitializer 
{
}
