/*
 * Records the crystal boss as destroyed on every zone save and whenever GiveBossDestroyedString is
 * called.
 */
using UnityEngine;

public class DUN_CrystalBoss_SaveData : RNRLevelInitializer
{
    public DUN_CrystalBoss_SaveData() {}

    public override void SaveZoneState()
    {
        SaveProperty(RNRSaveStrings.DUN_Crystal_BossDestroyed);
    }

    public void GiveBossDestroyedString()
    {
        SaveProperty(RNRSaveStrings.DUN_Crystal_BossDestroyed);
    }
}
