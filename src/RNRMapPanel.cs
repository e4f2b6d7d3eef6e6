/*
 * Hides one of the two map backgrounds to match the current level: dungeon levels hide the
 * overworld background, and other levels hide the dungeon background. The background that stays
 * keeps whatever active state it already had in the scene.
 */
using UnityEngine;

public class RNRMapPanel : RNRMenuPanel
{
    public GameObject BackgroundDungeon = null;
    public GameObject BackgroundOverworld = null;

    protected override void InitializePanel()
    {
        RNRLevelData[] levelDatas = FindObjectsOfType<RNRLevelData>();
        RNRLevelData levelData = null;
        if (levelDatas.Length > 0)
        {
            // When several RNRLevelData objects exist, the first one returned is used.
            levelData = levelDatas[0];
        }
        if (levelData.IsDungeon)
        {
            SetupDungeonMap();
        }
        else
        {
            SetupOverworldMap();
        }
    }
    private void SetupDungeonMap()
    {
        BackgroundOverworld.SetActive(false);
    }
    private void SetupOverworldMap()
    {
        BackgroundDungeon.SetActive(false);
    }
}
