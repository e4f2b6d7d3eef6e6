/*
 * Gives THE_TRUE_MASTER when the boss dies unless it was locked earlier. After
 * BeginHealingItemCheck is messaged, every frame in which slot B is in use with either named
 * healing item locks it.
 */
using UnityEngine;

public class RNRRuinAchievementChecker : MonoBehaviour
{
    public RNRHealthComponent Ruin;

    private bool _isCheckHealingItemUse;

    void Start()
    {
        Ruin.Killed += GiveAchievementOnDeath;
    }

    void GiveAchievementOnDeath()
    {
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.THE_TRUE_MASTER);
    }

    [RNRMessengableAttribute]
    public void BeginHealingItemCheck()
    {
        _isCheckHealingItemUse = true;
    }

    //Just here to make sure we only give the achievement if they didn't use the healing items.
    void Update()
    {
        if(!_isCheckHealingItemUse)
            return;

        if (GlobalData.Player.Inventory.IsSlotBUse)
        {
            // Matches by exact item name on slot B only; items in slot A are not checked.
            if (GlobalData.Player.Inventory.SlotBItem.Name == "Blood of the Innocent" 
                || GlobalData.Player.Inventory.SlotBItem.Name == "Heart of the Innocent")
            {
                RNRAchievementHandler.LockAchievement(EventsDelegatesAndEnums.RNRAchievement.THE_TRUE_MASTER);
            }
        }
    }
}
