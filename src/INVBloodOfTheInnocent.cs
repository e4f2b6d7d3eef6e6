/*
 * Healing consumable: each use restores HealValue health to the player. Its icon and stack cap
 * depend on UpgradeLevel: above 1 picks the second upgrade values, above 0 the first, otherwise
 * the base ones. The base constructor subscribes its decrement, particle and sound handlers first,
 * so they run before HealPlayer on each use.
 */
using System;
using UnityEngine;

[System.Serializable]
public class INVBloodOfTheInnocent : INVConsumable
{
    /// <summary>
    /// Excluded from serialization, so the upgrade level is not stored with the item's serialized
    /// data.
    /// </summary>
    [NonSerialized]
    public int UpgradeLevel;
    public int HealValue = 30;

    // Get Style But Make Sure Its Upgraded
    public string Upgrade1Icon = string.Empty;
    public string Upgrade2Icon = string.Empty;

    // This should only be two
    public int MaxCountUpgraded2 = 8;

    // Constructor
    public INVBloodOfTheInnocent()
        : base()
    {
        this.ItemBegan += this.HealPlayer;
    }

    // Override
    public override void SetupItemValues()
    {
        base.SetupItemValues();
    }

    // Override
	public override bool CanBeUsed()
	{
		// Refuses use on an empty stack or at full health, so a heal is never spent with nothing
		// to restore.
		return Count > 0 && GlobalData.Player.Health < GlobalData.Player.MaxHealth;
	}

    // Heal the player
    private void HealPlayer()
    {
        GlobalData.Player.HealDamage(HealValue);
    }

    // Override
    public override string GetGUIIcon()
    {
        if (UpgradeLevel > 1)
        {
            return Upgrade2Icon;
        }
        else if(UpgradeLevel > 0)
        {
            return Upgrade1Icon;
        }

        return GUIIcon;
    }

    // Override
    public override int GetMaxCount()
    {
        if (UpgradeLevel > 1)
        {
            // Example: UpgradeLevel 2 returns MaxCountUpgraded2 (8 by default), level 1 returns
            // MaxCountUpgraded, and 0 returns MaxCountNormal.
            return MaxCountUpgraded2;
        }
        else if(UpgradeLevel > 0)
        {
            return MaxCountUpgraded;
        }

        return MaxCountNormal;
    }
}
