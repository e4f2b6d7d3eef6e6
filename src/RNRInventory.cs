/*
 * Holds the player's currencies, collected items and equip slots, and raises events so listeners
 * can follow changes. AddItem either tops up an existing entry by name or fetches a new one from
 * GlobalData. A new item is registered, put on the first free hotkey, and placed in slot A
 * (abilities) or slot B (consumables) if that slot is empty. Each slot runs in Begin, Use, End
 * order: Begin records whether the item started, and Use and End do nothing unless it did.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EventsDelegatesAndEnums;

public class RNRInventory : MonoBehaviour
{
    /// <summary>
    /// GainSouls caps SoulCount at 999999 and SpendSouls floors it at zero. Keys and souls of the
    /// innocent are also floored at zero when spent.
    /// </summary>
    public int SoulCount;
    public int KeyCount;
    public int SoulOfTheInnocentCount;
	/// <summary>
	/// An extra soul gain factor. ApplySoulBonus and RemoveSoulBonus never let it drop below 1.0.
	/// </summary>
	private float _soulBonusMultiplier = 1.0f;

	/// <summary>
	/// Slot A only holds an INVAbility and slot B an INVConsumable. Each changes through its Set
	/// method so equip and unequip events fire.
	/// </summary>
	public INVAbility SlotAItem;
	public INVConsumable SlotBItem;
    /// <summary>
    /// Ten hotkey positions, where null means free. AssignHotkey removes an item from any other
    /// index when placing it.
    /// </summary>
    public INVUsableItem[] HotkeyItems = new INVUsableItem[10];

    public bool HasShield = true;
    public bool HasShieldUpgradePrimary;
    public bool HasShieldUpgradeSecondary;

	public LayerMask ItemObstructionMask;

    /// <summary>
    /// The Begin methods set these from whether the item started, and End or ForceEnd clears them.
    /// While a flag is false, Use and End calls for that slot are ignored.
    /// </summary>
    public bool _isUseSlotA;
    public bool _isUseSlotB;

    /// <summary>
    /// Keeps every added item in insertion order. _usableItems holds those same instances that are
    /// INVUsableItem, and name lookups scan these lists linearly.
    /// </summary>
    private List<RNRInventoryItem> _allItems = new List<RNRInventoryItem>();
    private List<INVUsableItem> _usableItems = new List<INVUsableItem>();

    // Public read-only wrappers.
    public bool IsSlotAUse
    {
        get { return _isUseSlotA; }
    }
    public bool IsSlotBUse
    {
        get { return _isUseSlotB; }
    }

    /// <summary>
    /// Builds a new list on every read, filtering _usableItems to abilities in their stored order.
    /// </summary>
    public List<INVAbility> Abilities
    {
        get
        {
            List<INVAbility> abilities = new List<INVAbility>();
            for (int i = 0; i < _usableItems.Count; i++)
            {
                INVAbility invAbility = _usableItems[i] as INVAbility;
                if (invAbility != null)
                    abilities.Add(invAbility);
            }

            return abilities;
        }
    }

    /// <summary>
    /// Returns the live list, not a copy. Adding to it directly skips _usableItems, hotkeys and
    /// events, so use AddItem.
    /// </summary>
    public List<RNRInventoryItem> AllItems
    {
        get { return _allItems; }
    }
	
	//Events
	public event ItemEvent ItemAdded;
    public event ItemEvent ItemCountChanged;

    public event ItemEquipped SlotASelected;
	public event ItemEquipped SlotBSelected;
	
	public event NotifyHandler SoulCountChanged;
	public event NotifyHandler KeyCountChanged;
    public event NotifyHandler SOTICountChanged;

    public event HotkeyAssignment HotKeyAssigned;
    
    private void Start()
    {
        // Requires an RNRHealthComponent on the same GameObject. Dying ends active slot use the
        // normal way, not through ForceEndItemUse.
        GetComponent<RNRHealthComponent>().Killed += EndAllItemUse;
    }

    public void GainSouls(int aAmount)
	{
		// Example: 10 souls with SoulGainUpgrade 1.25 and no bonus give 12.5, truncated to 12. The
		// cap applies only to SoulCount, so the save total, the achievement counter and the popup
		// still get the full 12.
		float gainedSouls = aAmount * GlobalData.Player.SoulGainUpgrade;
		gainedSouls *= _soulBonusMultiplier;
		SoulCount += (int)gainedSouls;
		SoulCount = Mathf.Min(SoulCount, 999999);

		// Keep track of all souls gained ever for achievements / total playtime rewards.
		if (GlobalData.Instance.ActiveSaveData != null)
		{
			GlobalData.Instance.ActiveSaveData.TotalSouls += (int)gainedSouls;
            GlobalData.SteamAchievements.IncrementSoulsGained((int)gainedSouls);
            if (GlobalData.Instance.ActiveSaveData.TotalSouls >= RNRAchievementHandler.TotalSoulAchievementValue)
            {
                RNRAchievementHandler.GiveAchievement(RNRAchievement.LORD_OF_GREED);
            }
        }
      
		GlobalData.UIManager.InventoryUI.PopSoulGain((int)gainedSouls);
        OnSoulCountChanged();
    }

    /// <summary>
    /// There is no check that enough souls are held, so callers that must refuse a purchase should
    /// compare SoulCount first.
    /// </summary>
    public void SpendSouls(int aAmount)
    {
        SoulCount -= aAmount;
        if (SoulCount < 0)
        {
            SoulCount = 0;
        }

        OnSoulCountChanged();
    }

	public void ApplySoulBonus(float aMultiplier)
	{
		_soulBonusMultiplier += aMultiplier;
		_soulBonusMultiplier = Mathf.Max(1.0f, _soulBonusMultiplier);
	}

	public void RemoveSoulBonus(float aMultplier)
	{
		// Because of the 1.0 floor, removing more than was applied stops at 1.0: a factor of 1.5
		// minus 1.0 gives 1.0, not 0.5.
		_soulBonusMultiplier -= aMultplier;
		_soulBonusMultiplier = Mathf.Max(1.0f, _soulBonusMultiplier);
	}

    public void OnSoulCountChanged()
    {
        if (SoulCountChanged != null)
        {
            SoulCountChanged();
        }
    }

	/// <summary>
	/// The editor variants change only the count and fire the event, without touching save data or
	/// achievements.
	/// </summary>
	public void GainKeyEditor(int aAmount)
	{
		KeyCount += aAmount;
		OnKeyCountChanged();
	}

	public void GainSOTIEditor(int aAmount)
	{
		SoulOfTheInnocentCount += aAmount;
		OnSOTICountChanged();
	}

    /// <summary>
    /// Needs ActiveSaveData to be set, since the key name is recorded in it.
    /// </summary>
    public void GainKey(int aAmount, string aKeyName)
    {
		KeyCount += aAmount;
        GlobalData.Instance.ActiveSaveData.AddFoundKey(aKeyName);
		OnKeyCountChanged();
    }

    /// <summary>
    /// Unlike GainSoulOfTheInnocent, this also adds to the saved lifetime total and checks the
    /// collector achievement. It needs ActiveSaveData to be set.
    /// </summary>
    public void GainSOTI(int aAmount)
    {
        SoulOfTheInnocentCount += aAmount;
        GlobalData.Instance.ActiveSaveData.TotalSOTI += aAmount;
        if (GlobalData.Instance.ActiveSaveData.TotalSOTI >= RNRAchievementHandler.TotalSOTIAchievementValue)
        {
            RNRAchievementHandler.GiveAchievement(RNRAchievement.SOUL_COLLECTOR);
        }

        OnSOTICountChanged();
    }

    public void UseKey(int aAmount)
    {
        KeyCount -= aAmount;
        if (KeyCount < 0)
        {
            KeyCount = 0;
        }

        OnKeyCountChanged();
    }

    public void OnKeyCountChanged()
    {
        if (KeyCountChanged != null)
        {
            KeyCountChanged();
        }
    }

    public void GainSoulOfTheInnocent(int aAmount)
    {
        SoulOfTheInnocentCount += aAmount;

        OnSOTICountChanged();
    }

    public void SpendSoulOfTheInnocent(int aAmount)
    {
        SoulOfTheInnocentCount -= aAmount;
        if (SoulOfTheInnocentCount < 0)
        {
            SoulOfTheInnocentCount = 0;
        }

        OnSOTICountChanged();
    }

    public void OnSOTICountChanged()
    {
        if (SOTICountChanged != null)
        {
            SOTICountChanged();
        }
    }
    
    public RNRInventoryItem GetItem(string aItemName)
    {
        // Returns the first item whose Name matches exactly with ordinal, case-sensitive
        // comparison, or null.
        for (int i = 0; i < _allItems.Count; ++i)
        {
            RNRInventoryItem item = _allItems[i];
            if (item.Name == aItemName)
            {
                return item;
            }
        }

        return null;
    }

    private void IncrementItemCount(RNRInventoryItem aItem, int aAmount)
    {
        // An item already at its limit returns without firing ItemCountChanged. Otherwise the sum
        // is clamped: 24 plus 3 with a limit of 25 stores 25, and a negative amount cannot go
        // below zero.
        if (aItem.Count == aItem.GetMaxCount())
        {
            return;
        }

        aItem.Count += aAmount;
        aItem.Count = Mathf.Clamp(aItem.Count, 0, aItem.GetMaxCount());

        OnItemCountChanged(aItem);
    }

    private void DecrementItemCount(RNRInventoryItem aItem, int aAmount)
    {

    }

    public void OnItemCountChanged(RNRInventoryItem aItem)
    {
        if (ItemCountChanged != null)
        {
            ItemCountChanged(aItem);
        }
    }

    public RNRInventoryItem AddItem(string aItemName, int aAmount)
    {
        return AddItem(aItemName, aAmount, true);
    }

    public void UpdateAbilityArt(string aAbilityName)
    {
        if (SlotAItem != null && SlotAItem.Name == aAbilityName)
        {
            GlobalData.UIManager.InventoryUI.SetSlotAIcon(SlotAItem);
        }
        
        // Reassigning the same index keeps the item there but fires HotKeyAssigned again, so
        // hotkey listeners can redraw the new art.
        for (int i = 0; i < HotkeyItems.Length; ++i)
        {
            INVUsableItem item = HotkeyItems[i];
            if (item != null && item.Name == aAbilityName)
            {
	            AssignHotkey(i, aAbilityName);
            }
        }
    }

    public void UpdatePotionBottleArt()
    {
        if (SlotBItem != null && SlotBItem.Name == "Blood of the Innocent")
        {
            GlobalData.UIManager.InventoryUI.SetSlotBIcon(SlotBItem);
        }

        for (int i = 0; i < HotkeyItems.Length; ++i)
        {
            INVUsableItem item = HotkeyItems[i];
            if (item != null && item.Name == "Blood of the Innocent")
            {
                AssignHotkey(i, "Blood of the Innocent");
            }
        }
    }

    public RNRInventoryItem AddItem(string aItemName, int aAmount, bool aIsFireEvents)
    {
        for (int i = 0; i < _allItems.Count; ++i)
        {
            RNRInventoryItem item = _allItems[i];
            if (item.Name == aItemName)
            {
                // A repeat of a full item becomes SoulOverflowValue souls instead. Either way the
                // existing instance is returned, and aIsFireEvents has no effect on this path.
                if (item.Count >= item.GetMaxCount())
                {
                    GainSouls(item.SoulOverflowValue);
                }
                else
                {
                    IncrementItemCount(item, aAmount);
                }

                return item;
            }
        }

        // Unknown names return null and leave the inventory unchanged.
        RNRInventoryItem newItem = GlobalData.GetItem(aItemName);

        if (newItem == null)
        {
            return null;
        }

        // The first amount is clamped too: adding 30 of an item with a limit of 25 stores 25.
        newItem.Count = aAmount;
        newItem.Count = Mathf.Clamp(newItem.Count, 0, newItem.GetMaxCount());
        _allItems.Add(newItem);
        
        INVUsableItem usableItem = newItem as INVUsableItem;
        if (usableItem != null)
        {
            _usableItems.Add(usableItem);
        }

        // aIsFireEvents only suppresses ItemAdded and the prompt. The hotkey and slot selection
        // events below still fire.
        if (aIsFireEvents)
        {
            OnNewItemAdded(newItem);
        }

        bool hotkeyNewItems = true;

        // With hotkeyNewItems true this holds for every item. The new item takes the first index
        // that is null or has an empty Name, and gets no hotkey if all are filled.
        if (!(newItem is INVAbility) || (newItem is INVAbility && hotkeyNewItems))
        {
            for (int i = 0; i < HotkeyItems.Length; ++i)
            {
                INVUsableItem item = HotkeyItems[i];
                if (item == null || item.Name == string.Empty)
                {
					AssignHotkey(i, aItemName);
                    break;
                }
            }
        }

        // Only an empty slot is filled, so a new ability or consumable never replaces the current
        // selection.
        if (SlotAItem == null && newItem is INVAbility)
        {
            SelectSlotAItem(newItem.Name);
        }

        if (SlotBItem == null)
        {
            if (newItem is INVConsumable)
            {
                SelectSlotBItem(newItem.Name);
            }
        }

        RNRAchievementHandler.CheckHoarderAchievement();
        return newItem;
    }

    public void OnNewItemAdded(RNRInventoryItem aItem)
    {
        if (ItemAdded != null)
        {
            ItemAdded(aItem);
        }

        RNRGameManager.OpenDialogPrompt(aItem.GetGUIIcon(), aItem.NewItemTooltip, null, string.Empty);
    }

    public void FireNewItemEvent()
    {
        for (int i = 0; i < _allItems.Count; ++i)
        {
            OnNewItemAdded(_allItems[i]);
        }
    }
	
	public void SellItem(string aItemName, int aAmount)
	{
		// The item must be held, because GetItem returns null otherwise. The count is floored at
		// zero, so selling 7 of 5 leaves 0, and no souls are given here.
		RNRInventoryItem item = GetItem(aItemName);
		item.Count -= aAmount;
		item.Count = Mathf.Clamp(item.Count, 0, item.GetMaxCount());
        OnItemCountChanged(item);
	}
     
    public void BeginSlotAItem()
    {
        if (SlotAItem == null)
        {
            return;
        }

        // A failed begin leaves the flag false, so the later Use and End calls for this slot do
        // nothing.
        _isUseSlotA = BeginItemUse(SlotAItem);
    }
  
    public void UseSlotAItem()
    {
        if (SlotAItem == null || !IsSlotAUse)
        {
            return;
        }

        UseItem(SlotAItem);
    }
  
    public void EndSlotAItem()
    {
        if (SlotAItem == null || !IsSlotAUse)
        {
            return;
        }

        // End raises ItemEnded directly, while ForceEndSlotAItem goes through the item's virtual
        // ForceEndItemUse.
        EndItemUse(SlotAItem);
        _isUseSlotA = false;
    }
	 
	public void ForceEndSlotAItem()
	{
		if (SlotAItem == null || !IsSlotAUse)
		{
			return;
		}

		ForceEndItemUse(SlotAItem);
		_isUseSlotA = false;
	}
	
    /// <summary>
    /// A null name clears the slot, and an unknown name leaves it unchanged and returns false.
    /// Reselecting the current ability unequips and re-equips it.
    /// </summary>
    public bool SelectSlotAItem(string aItemName)
    {
		if (aItemName == null)
		{
			SetSlotAItem(null);
			return false;
		}
		
        for (int i = 0; i < _usableItems.Count; ++i)
        {
            INVAbility ability = _usableItems[i] as INVAbility;

            if (ability == null)
            {
                continue;
            }

            if (ability.Name == aItemName)
            {
                SetSlotAItem(ability);
                return true;
            }
        }

        return false;
    }

    // Helper function to fire events.
    private void SetSlotAItem(INVAbility aItem)
    {
        // Unequip fires for the old item before the swap and Equip for the new one after.
        // SlotASelected then reports the new value, which may be null.
        if (SlotAItem != null)
        {
            SlotAItem.OnUnequip();
        }

        SlotAItem = aItem;

        if (SlotAItem != null)
        {
            SlotAItem.OnEquip();
        }

        OnSlotAItemSelected();
    }
	
    public void OnSlotAItemSelected()
    {
        if (SlotASelected != null)
        {
            SlotASelected(SlotAItem);
        }
    }
    
    public void BeginSlotBItem()
    {
        if (SlotBItem == null)
        {
            return;
        }

        _isUseSlotB = BeginItemUse(SlotBItem);
    }
  
    public void UseSlotBItem()
    {
        if (SlotBItem == null || !IsSlotBUse)
        {
            return;
        }

        UseItem(SlotBItem);
    }
  
    public void EndSlotBItem()
    {
        if (SlotBItem == null || !IsSlotBUse)
        {
            return;
        }

        EndItemUse(SlotBItem);
        _isUseSlotB = false;
    }
	 
	public void ForceEndSlotBItem()
	{
		if (SlotBItem == null || !IsSlotBUse)
		{
			return;
		}

		ForceEndItemUse(SlotBItem);
		_isUseSlotB = false;
	}
	
    public bool SelectSlotBItem(string aItemName)
    {
		if (aItemName == null)
		{
			SetSlotBItem(null);
			return false;
		}
		
        for (int i = 0; i < _usableItems.Count; ++i)
        {
            INVConsumable consumable = _usableItems[i] as INVConsumable;

            if (consumable == null)
            {
                continue;
            }

            if (consumable.Name == aItemName)
            {
                SetSlotBItem(consumable);
                return true;
            }
        }

        return false;
    }
	
    // Helper function to fire events.
    private void SetSlotBItem(INVConsumable aItem)
    {
        if (SlotBItem != null)
        {
            SlotBItem.OnUnequip();
        }

        SlotBItem = aItem;

        if (SlotBItem != null)
        {
            SlotBItem.OnEquip();
        }

        OnSlotBItemSelected();
    }
	
    public void OnSlotBItemSelected()
    {
        if (SlotBSelected != null)
        {
            SlotBSelected(SlotBItem);
        }
    }
	
	public void EndAllItemUse()
	{
		EndSlotAItem();
		EndSlotBItem();
	}
	
	public void ForceEndAllItemUse()
	{
		ForceEndSlotAItem();
		ForceEndSlotBItem();

        // Unlike EndAllItemUse, the forced version also interrupts a running ice shot.
        if (GlobalData.Player.IceShot != null)
        {
            GlobalData.Player.IceShot.InterruptIceShot();
        }
	}
	
    public bool BeginItemUse(INVUsableItem aItem)
    {
        // CanBeUsed is virtual, so the test depends on the item type. On failure the can't-use
        // sound plays for every item except one named "Ice Shot".
        if (aItem.CanBeUsed())
        {
            aItem.OnItemBegan();
            return true;
        }
        else
        {
            // Play the invalid beep sound.
            if (aItem.Name != "Ice Shot")
                GlobalData.Player.PlaySFX(GlobalData.Instance.SFXCantUseItem);
        }

        return false;
    }

    public void UseItem(INVUsableItem aItem)
    {
        aItem.OnItemUsed();
    }

    public void EndItemUse(INVUsableItem aItem)
    {
        aItem.OnItemEnded();
    }
	
	public void ForceEndItemUse(INVUsableItem aItem)
	{
		aItem.ForceEndItemUse();
	}
	
	public void HotkeyUseItem(INVUsableItem aItem)
	{
		
	}
	
	public string GetShieldIcon()
	{
		// Both upgrades together take precedence over either one alone. With no shield the result
		// is an empty string.
		if (HasShield)
		{
			if (HasShieldUpgradePrimary && HasShieldUpgradeSecondary)
			{
				return "INV_Shield_BothUpgrades";
			}
			else if (HasShieldUpgradePrimary)
			{
				return "INV_Shield_DefUp";
			}		
			else if (HasShieldUpgradeSecondary)
			{
				return "INV_Shield_Bounce";
			}	
			else
			{
				return "INV_Shield_Basic";
			}
		}
		
		return string.Empty;
	}
	
	public void EquipHotkeyedItem(int aIndex)
	{
	}

    public bool ContainsItem (string aItemName)
    {
	    for (int i = 0; i < _allItems.Count; ++i)
	    {
	        RNRInventoryItem item = _allItems[i];
	        if (item == null)
			{
				continue;
			}
				
			if (item.Name == aItemName)
	        {
	            return true;
	        }
	    }
		
	    return false;
	}
	
	public void AssignHotkey(int aHotkeyIndex, string aItemName)
	{
		AssignHotkey(aHotkeyIndex, aItemName, true);
	}
	
	public void AssignHotkey(int aHotkeyIndex, string aItemName, bool aIsFireEvents)
	{
		INVUsableItem theItem = null;
		// If no usable item has the name, theItem stays null, the index below is cleared and
		// HotKeyAssigned reports null.
		for (int i = 0; i < _usableItems.Count; ++i)
		{
			INVUsableItem invUsable = _usableItems[i];
			if (invUsable.Name == aItemName)
			{
				theItem = invUsable;
				break;
			}
		}
		
		// This removes the item from any other index first, so an item on index 2 assigned to 5
		// ends up only on 5.
		for (int i = 0; i < HotkeyItems.Length; ++i)
		{
			INVUsableItem invHotkey = HotkeyItems[i];
			if (invHotkey != null && theItem != null && invHotkey.Name == theItem.Name)
			{
				HotkeyItems[i] = null;
			}
		}
		
		// aHotkeyIndex must be a valid index of HotkeyItems, or this throws
		// IndexOutOfRangeException.
		HotkeyItems[aHotkeyIndex] = theItem;

        if (aIsFireEvents)
        {
            OnHotkeyAssigned(aHotkeyIndex, theItem);
        }
	}
	
    public void OnHotkeyAssigned(int aHotkeyIndex, INVUsableItem aItem)
    {
        if (HotKeyAssigned != null)
        {
            HotKeyAssigned(aHotkeyIndex, aItem);
        }
    }

    public void ClearEssenceBuffs()
    {
        // Resets EssenceBuffCount on every held ability.
        for (int i = 0; i < Abilities.Count; ++i)
        {
            INVAbility ability = Abilities[i];
            if (ability != null)
            {
                ability.EssenceBuffCount = 0;
            }
        }
    }
}
