/*
 * After item-use checking begins, each frame tests whether slot A or slot B is in use with an item
 * whose Name matches an entry in LockedItems. The configured achievement is locked when either one
 * does.
 */
using UnityEngine;

public class RNRLockAchievementOnItemUse : MonoBehaviour
{
    public bool IsBeginOnStart;
    public EventsDelegatesAndEnums.RNRAchievement Achievement = EventsDelegatesAndEnums.RNRAchievement.SEED_OF_DARKNESS;
    public string[] LockedItems = new string[] { };

    private bool _isCheckItemUse;

    void Start()
    {
        if (IsBeginOnStart)
        {
            BeginItemUseCheck();
        }
    }

    [RNRMessengableAttribute]
    public void BeginItemUseCheck()
    {
        _isCheckItemUse = true;
    }

    void Update()
    {
        // Checking waits on frames where GlobalData.Player is null.
        if (!_isCheckItemUse || GlobalData.Player == null)
            return;

        if ((GlobalData.Player.Inventory.IsSlotAUse && IsItemLocked(GlobalData.Player.Inventory.SlotAItem)) ||
             (GlobalData.Player.Inventory.IsSlotBUse && IsItemLocked(GlobalData.Player.Inventory.SlotBItem)))
        {
            RNRAchievementHandler.LockAchievement(Achievement);
        }
    }

    bool IsItemLocked(RNRInventoryItem aItem)
    {
        // An empty slot never counts as a locked item.
        if (aItem == null) 
            return false;

        string lItemName = aItem.Name;
        // Exact, case-sensitive name comparison; an empty LockedItems array never matches.
        for (int i = 0; i < LockedItems.Length; ++i)
        {
            string lName = LockedItems[i];
            if (lItemName == lName) return true;
        }
        return false;
    }
}
