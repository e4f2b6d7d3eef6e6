/*
 * Gives DESECRATOR and BIOTECHNIC_DISASTER when the tree goddess dies. Meanwhile, each frame while
 * the component is active, using any slot A item or a spell in slot B locks BIOTECHNIC_DISASTER.
 */
using UnityEngine;

public class RNRTreeGoddessTrophyChecker : MonoBehaviour
{
    public RNRHealthComponent TreeGoddess;

    private bool _secondaryAchievementLocked;

    void Start()
    {
        TreeGoddess.Killed += GiveAchievementOnDeath;
    }

    void GiveAchievementOnDeath()
    {
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.DESECRATOR);
        RNRAchievementHandler.GiveAchievement(EventsDelegatesAndEnums.RNRAchievement.BIOTECHNIC_DISASTER);
    }

    void Update()
    {
        // After one lock, the per-frame check is skipped for good.
        if(_secondaryAchievementLocked)
            return;

        if (GlobalData.Player)
        {
            if (GlobalData.Player.Inventory.IsSlotAUse)
            {
                RNRAchievementHandler.LockAchievement(EventsDelegatesAndEnums.RNRAchievement.BIOTECHNIC_DISASTER);
                _secondaryAchievementLocked = true;
                return;
            }
            // Slot B counts only when its item is an INVSpell; other slot B items are allowed.
            if (GlobalData.Player.Inventory.IsSlotBUse &&
                GlobalData.Player.Inventory.SlotBItem is INVSpell)
            {
                RNRAchievementHandler.LockAchievement(EventsDelegatesAndEnums.RNRAchievement.BIOTECHNIC_DISASTER);
                _secondaryAchievementLocked = true;
                return;
            }
        }
    }
}
