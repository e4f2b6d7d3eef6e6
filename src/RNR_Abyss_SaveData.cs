/*
 * Writes the forest temple goddess flag when SaveGoddessDestroyed is messaged.
 */
using UnityEngine;

public class RNR_Abyss_SaveData : RNRLevelInitializer
{
    [RNRMessengable]
    public void SaveGoddessDestroyed()
    {
        SaveProperty(RNRSaveStrings.DUN_ForestTemple_GoddessDestroyed);
    }
}
