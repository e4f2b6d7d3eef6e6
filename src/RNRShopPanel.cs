/*
 * Runs a merchant shop screen where the player buys from or sells to one merchant. OpenShop
 * collects the menu items, caches the two tab sprites, stores the merchant and enters buy or sell
 * mode. Each mode change redraws every slot through UpdateItemGrid, which then refreshes the name,
 * tooltip, owned, cost and soul texts through ShowBuySellInfo. InitializePanel hooks the slots so
 * that selecting one shows its details and clicking one starts a trade. An ordinary item opens the
 * shared transaction panel with a quantity limit, while the merchant's single unique item opens a
 * purchase prompt that calls PurchaseUpgradeItem back by name. InitializePanel reads _merchant
 * when it meets a slot named UNIQUE, so OpenShop must have set the merchant before that runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class RNRShopPanel : RNRMenuPanel
{
	#region Public Members

	public Transform BuyTab; //the 3d object of the tab
	public Transform SellTab; //the 3d object of the tab
	/// <summary>
	/// Hidden by DisableTextObjects while a transaction is open and shown again by
	/// EnableTextObjects.
	/// </summary>
	public GameObject TextBoxObjects;
	public exSpriteFont NameFont; //the GUI text for item name
	public RNRSpriteFontLayout TooltipLabel; //the GUI label for item description
	public exSpriteFont SoulFont; //the GUI text for amount of souls left
	public exSpriteFont YouOwnFont; //the GUI text for how many of the item the player owns
	public exSpriteFont CostFont; //the GUI text for amount of souls the item costs
	public Transform SelectionIndicator; //3d object that indicates which item is currently selected
	public exSpriteFont BuyTabHeader; //Header text for buy tab
	public exSpriteFont SellTabHeader; //Header text for sell tab
	public exSpriteFont SoulsHeader; //Header text for souls label
	public exSpriteFont YouOwnHeader; //Header text for amount you own
	public exSpriteFont ValueHeader; //Header text for the cost/value
	/// <summary>
	/// Both sprite names are looked up in each tab's own atlas by SetBuyMode and SetSellMode.
	/// </summary>
	public string SelectedTab = string.Empty; //the sprite to use when tab is selected
	public string UnSelectedTab = string.Empty; //the sprite to use when tab is not selected
	/// <summary>
	/// Also picks which localized header ValueHeader shows: CostTextID in buy mode and ValueTextID
	/// in sell mode.
	/// </summary>
	public bool IsBuyMode = true; //is the panel currently in buy or sell mode
	/// <summary>
	/// The CannotPurchase pair is written to the "_Multiply" and "_Screen" material colours of
	/// CostFont and YouOwnFont when the player can't afford an item or can't take more of it.
	/// </summary>
	public Color CannotPurchaseScreen = Color.red;
	public Color CannotPurchaseMultiply = Color.red;
	/// <summary>
	/// Passed to RNRShopSlot.SetUniquePurchasable for the unique slot in buy mode.
	/// </summary>
	public Color UniqueOwnedMultiply = Color.gray;
	public Color UniqueOwnedScreen = Color.gray;
	/// <summary>
	/// Localization keys that UpdateLocalization resolves through GlobalData.GetLocalizedString.
	/// </summary>
	public string BuyTextID = string.Empty;
	public string SellTextID = string.Empty;
	public string SoulsTextID = string.Empty;
	public string YouOwnTextID = string.Empty;
	public string ValueTextID = string.Empty;
	public string CostTextID = string.Empty;

	#endregion

	#region Private Members

	/// <summary>
	/// Set only in OpenShop, and dereferenced without a null check by almost every method below.
	/// </summary>
	private RNRMerchant 		_merchant; //the merchant we are selling to/buying from
	/// <summary>
	/// Both tab sprites are found in OpenShop before the first SetBuyMode or SetSellMode call, and
	/// those calls depend on them.
	/// </summary>
	private exSprite 			_buyTabSprite; //reference to the buy tab sprite object
	private exSprite 			_sellTabSprite; //reference to the sell tabs sprite object
	/// <summary>
	/// Recorded in OnMenuDown before the base class moves the selection. UpdateSelectionOrder uses
	/// it to decide where "up" from Back leads.
	/// </summary>
	private RNRMenuItem 		_lastSelectedItem;

	#endregion

	#region Public Functions

	/// <summary>
	/// Hooks the menu items up to this panel. Buy and Sell hide the indicator when selected and
	/// switch mode when clicked, and Back closes the panel. Every item that carries an RNRShopSlot,
	/// the UNIQUE slot included, shows its details when selected, updates tab navigation when
	/// deselected and starts a trade when clicked. Items without a slot get no handlers. The method
	/// ends by redrawing the grid.
	/// </summary>
	protected override void InitializePanel()
	{
		// GetMenuItem results for "Buy", "Sell" and "Back" are used without a null check, so all
		// three names must exist among the menu items.
		RNRMenuItem aBuyItem = GetMenuItem("Buy");
		aBuyItem.Selected += new EventsDelegatesAndEnums.MenuItemEventHandler(DisableIndicator);
		aBuyItem.Clicked += new EventsDelegatesAndEnums.MenuItemEventHandler(SetBuyMode);

		RNRMenuItem aSellItem = GetMenuItem("Sell");
		aSellItem.Selected += new EventsDelegatesAndEnums.MenuItemEventHandler(DisableIndicator);
		aSellItem.Clicked += new EventsDelegatesAndEnums.MenuItemEventHandler(SetSellMode);

		RNRMenuItem aBackItem = GetMenuItem("Back");
		aBackItem.Clicked += new EventsDelegatesAndEnums.MenuItemEventHandler(BackButtonClicked);
		aBackItem.Selected += new EventsDelegatesAndEnums.MenuItemEventHandler(UpdateSelectionOrder);

		for (int i = 0; i < MenuItems.Count; i++)
		{
			RNRMenuItem aItem = MenuItems[i];
			RNRShopSlot aSlot = aItem.GetComponent<RNRShopSlot>();

			if (aSlot != null)
			{
				// The UNIQUE slot's icon depends on which unique item the merchant offers. If the
				// merchant has none, or the name matches no branch, the icon keeps whatever sprite
				// it already had.
				if (aSlot.ItemName == "UNIQUE")
				{
					//Unique items:
					exAtlas aAtlas = GlobalData.Instance.GUIAtlas;
					if (_merchant.HasUniqueItem)
					{
						if (_merchant.UniqueItemName == "Green Amulet")
						{
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName("INV_AmuletGreen"), false);
						}
						else if (_merchant.UniqueItemName == "Item Bag")
						{
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName("INV_Bag"), false);
						}
						else if (_merchant.UniqueItemName == "Dead Finger")
						{
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName("INV_DeadFinger"), false);
						}
						else if (_merchant.UniqueItemName == "God Eye")
						{
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName("INV_GodEye"), false);
						}
						else if (_merchant.UniqueItemName == "Tattoo")
						{
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName("INV_Tatoo"), false);
						}
						else if (_merchant.UniqueItemName == "Vampiric Ring")
						{
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName("INV_VampiricRing"), false);
						}
						else if (_merchant.UniqueItemName == "Hellfire Tornado")
						{
							// The last four unique names borrow the GUI icon of a differently
							// named inventory item, for example "Hellfire Tornado" uses the
							// "Inferno" item's icon.
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName(GlobalData.GetItem("Inferno").GUIIcon), false);
						}
						else if (_merchant.UniqueItemName == "Infinite Maw")
						{
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName(GlobalData.GetItem("Black Curse").GUIIcon), false);
						}
						else if (_merchant.UniqueItemName == "Meteor Shower")
						{
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName(GlobalData.GetItem("Meteor").GUIIcon), false);
						}
						else if (_merchant.UniqueItemName == "Door to Suffering")
						{
							aSlot.Icon.SetSprite(aAtlas, aAtlas.GetIndexByName(GlobalData.GetItem("Chaos Ritual").GUIIcon), false);
						}
					}
				}

				aItem.Selected += new EventsDelegatesAndEnums.MenuItemEventHandler(ShowBuySellInfo);
				aItem.Deselected += new EventsDelegatesAndEnums.MenuItemEventHandler(UpdateDownSelection);
				aItem.Clicked += new EventsDelegatesAndEnums.MenuItemEventHandler(BeginTransaction);
			}
		}

		// Called here so the icons match the current IsBuyMode as soon as the handlers are in
		// place.
		UpdateItemGrid();
	}

	/// <summary>
	/// Reads IsBuyMode at call time. SetBuyMode and SetSellMode don't call this method, so
	/// ValueHeader keeps the text chosen by the last call.
	/// </summary>
	public override void UpdateLocalization()
	{
		BuyTabHeader.text = GlobalData.GetLocalizedString(BuyTextID);
		BuyTabHeader.Commit();
		SellTabHeader.text = GlobalData.GetLocalizedString(SellTextID);
		SellTabHeader.Commit();
		SoulsHeader.text = GlobalData.GetLocalizedString(SoulsTextID);
		SoulsHeader.Commit();
		YouOwnHeader.text = GlobalData.GetLocalizedString(YouOwnTextID);
		YouOwnHeader.Commit();
		string aValueStr = IsBuyMode ? CostTextID : ValueTextID;
		ValueHeader.text = GlobalData.GetLocalizedString(aValueStr);
		ValueHeader.Commit();

		// The panel's own headers are set before the base class refreshes its share.
		base.UpdateLocalization();
	}

	#endregion

	#region Private Methods

	private void BackButtonClicked(RNRMenuItem aItem)
	{
		ClosePanel();
	}

	/// <summary>
	/// When Back gains selection, its up-neighbour becomes the slot that was selected when the
	/// player last pressed down. Pressing up therefore returns to that slot. If OnMenuDown has
	/// never run, the target is null.
	/// </summary>
	private void UpdateSelectionOrder(RNRMenuItem aItem)
	{
		SelectionIndicator.gameObject.SetActive(false);
		GetMenuItem("Back").SelectUpItem = _lastSelectedItem;
	}

	private void DisableIndicator(RNRMenuItem aItem)
	{
		SelectionIndicator.gameObject.SetActive(false);
	}

	/// <summary>
	/// With a null item it falls back to MenuItems[0], which throws on an empty list. The indicator
	/// is switched on for anything except the Buy and Sell tabs, and it is moved to the item even
	/// for those. Non-slot items stop there. Slots get buy or sell details depending on IsBuyMode.
	/// </summary>
	private void ShowBuySellInfo(RNRMenuItem aItem)
	{
		if(aItem == null)
		{
			aItem = MenuItems[0];
		}

		if(aItem.Name != "Buy" && aItem.Name != "Sell")
		{
			SelectionIndicator.gameObject.SetActive(true);
		}

		SelectionIndicator.position = aItem.transform.position;

		RNRShopSlot aSelectedSlot = aItem.GetComponent<RNRShopSlot>();

		if (aSelectedSlot == null)
		{
			return;
		}

		if (IsBuyMode)
		{
			ShowBuyInfo(aSelectedSlot);
		}
		else
		{
			ShowSellInfo(aSelectedSlot);
		}
	}

	/// <summary>
	/// When a slot loses selection, both tabs' down-neighbour points at it, so moving down from a
	/// tab lands on the slot the player just left.
	/// </summary>
	private void UpdateDownSelection(RNRMenuItem aItem)
	{
		if (aItem.GetComponent<RNRShopSlot>() == null)
		{
			return;
		}
		GetMenuItem("Buy").SelectDownItem = aItem;
		GetMenuItem("Sell").SelectDownItem = aItem;
	}

	/// <summary>
	/// Fills the detail texts for a slot in buy mode. There are three cases: an ordinary item the
	/// merchant can sell, the UNIQUE slot when the merchant has a unique item, and everything else,
	/// which is treated as empty. aHasEnoughSouls tints the cost and aPurchasable tints the owned
	/// count. Both start true, so an empty slot is drawn in normal colours.
	/// </summary>
	private void ShowBuyInfo(RNRShopSlot aShopSlot)
	{
		RNRShopItemInfo aShopItem = _merchant.GetItemInfo(aShopSlot.ItemName);
		RNRInventoryItem aItem = GlobalData.GetItem(aShopSlot.ItemName);
		int aItemCost = 0;
		bool aHasEnoughSouls = true;
		bool aPurchasable = true;
		// && binds tighter than ||, so this reads (info exists and is stocked) or (merchant is
		// BabaYaga and the save's BabaYagaItems lists the item). A listed BabaYaga item is shown
		// even when unstocked or without item info. aItem from GlobalData.GetItem is then
		// dereferenced.
		if ((aShopItem != null && aShopItem.IsItemStocked) || _merchant.MerchantType == EventsDelegatesAndEnums.MerchantType.BabaYaga && GlobalData.Instance.ActiveSaveData.BabaYagaItems.Contains(aShopSlot.ItemName))
		{
			NameFont.gameObject.SetActive(true);
			TooltipLabel.gameObject.SetActive(true);
			NameFont.text = GlobalData.GetLocalizedString(aItem.DisplayName);
			TooltipLabel.SetText(GlobalData.GetLocalizedString(aItem.Tooltip));
			RNRInventoryItem aPlayerItem = GlobalData.Player.Inventory.GetItem(aShopSlot.ItemName);
			if (aPlayerItem != null)
			{
				// Holding the maximum blocks buying. For example, a count of 5 with a max of 5
				// sets aPurchasable to false, and the owned count is drawn in the CannotPurchase
				// colours.
				if (aPlayerItem.GetCount() >= aPlayerItem.GetMaxCount())
				{
					aPurchasable = false;
				}
			}
			YouOwnFont.text = (aPlayerItem == null)
								? "0"
								: aPlayerItem.GetCount().ToString();
			aItemCost = _merchant.GetPurchaseCost(aShopSlot.ItemName);
			// Example: with 120 souls and a cost of 150 this is false, so the cost text is tinted.
			aHasEnoughSouls = (GlobalData.Player.Inventory.SoulCount >= aItemCost);
			CostFont.text = UnityHelper.GetNumberFormattedString(aItemCost);
		}
		else if (aShopSlot.ItemName == "UNIQUE" && _merchant.HasUniqueItem)
		{
			//unique item
			if (_merchant.UniqueItemName == "Green Amulet")
			{
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString("UPGRADE_GREENAMULET_NAME");
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString("UPGRADE_GREENAMULET_TOOLTIP"));
				YouOwnFont.text = GlobalData.Player.HasGreenAmulet ? "1" : "-";
				CostFont.text = GlobalData.Player.HasGreenAmulet ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = !GlobalData.Player.HasGreenAmulet;
			}
			else if (_merchant.UniqueItemName == "Item Bag")
			{
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString("UPGRADE_ITEMBAG_NAME");
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString("UPGRADE_ITEMBAG_TOOLTIP"));
				YouOwnFont.text = GlobalData.Player.HasItemBag ? "1" : "-";
				CostFont.text = GlobalData.Player.HasItemBag ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = !GlobalData.Player.HasItemBag;
			}
			else if (_merchant.UniqueItemName == "Dead Finger")
			{
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString("UPGRADE_DEADFINGER_NAME");
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString("UPGRADE_DEADFINGER_TOOLTIP"));
				YouOwnFont.text = GlobalData.Player.HasDeadFinger ? "1" : "-";
				CostFont.text = GlobalData.Player.HasDeadFinger ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = !GlobalData.Player.HasDeadFinger;
			}
			else if (_merchant.UniqueItemName == "God Eye")
			{
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString("UPGRADE_GODEYE_NAME");
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString("UPGRADE_GODEYE_TOOLTIP"));
				YouOwnFont.text = GlobalData.Player.HasGodEye? "1" : "-";
				CostFont.text = GlobalData.Player.HasGodEye ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = !GlobalData.Player.HasGodEye;
			}
			else if (_merchant.UniqueItemName == "Tattoo")
			{
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString("UPGRADE_TATTOO_NAME");
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString("UPGRADE_TATTOO_TOOLTIP"));
				YouOwnFont.text = GlobalData.Player.HasTattoo ? "1" : "-";
				CostFont.text = GlobalData.Player.HasTattoo ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = !GlobalData.Player.HasTattoo;
			}
			else if (_merchant.UniqueItemName == "Vampiric Ring")
			{
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString("UPGRADE_VAMPIRICRING_NAME");
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString("UPGRADE_VAMPIRICRING_TOOLTIP"));
				YouOwnFont.text = GlobalData.Player.HasVampiricRing ? "1" : "-";
				CostFont.text = GlobalData.Player.HasVampiricRing ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = !GlobalData.Player.HasVampiricRing;
			}
			else if (_merchant.UniqueItemName == "Hellfire Tornado")
			{
				// For the spell-like uniques, any inventory entry counts as owned. Name and
				// tooltip come from the static item data, not the player's copy.
				RNRInventoryItem anInferno = GlobalData.GetItem("Inferno");
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString(anInferno.DisplayName);
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString(anInferno.Tooltip));
				RNRInventoryItem aFirespell = GlobalData.Player.Inventory.GetItem("Inferno");
				YouOwnFont.text = (aFirespell != null) ? "1" : "-";
				CostFont.text = (aFirespell != null) ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = (aFirespell == null);
			}
			else if (_merchant.UniqueItemName == "Infinite Maw")
			{
				RNRInventoryItem anUnleashedHunger = GlobalData.GetItem("Black Curse");
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString(anUnleashedHunger.DisplayName);
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString(anUnleashedHunger.Tooltip));
				RNRInventoryItem aBanshee = GlobalData.Player.Inventory.GetItem("Black Curse");
				YouOwnFont.text = (aBanshee != null) ? "1" : "-";
				CostFont.text = (aBanshee != null) ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = (aBanshee == null);
			}
			else if (_merchant.UniqueItemName == "Meteor Shower")
			{
				RNRInventoryItem aMeteor = GlobalData.GetItem("Meteor");
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString(aMeteor.DisplayName);
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString(aMeteor.Tooltip));
				RNRInventoryItem aMeteorSpell = GlobalData.Player.Inventory.GetItem("Meteor");
				YouOwnFont.text = (aMeteorSpell != null) ? "1" : "-";
				CostFont.text = (aMeteorSpell != null) ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = (aMeteorSpell == null);
			}
			else if (_merchant.UniqueItemName == "Door to Suffering")
			{
				RNRInventoryItem aChaosRitual = GlobalData.GetItem("Chaos Ritual");
				NameFont.gameObject.SetActive(true);
				NameFont.text = GlobalData.GetLocalizedString(aChaosRitual.DisplayName);
				TooltipLabel.gameObject.SetActive(true);
				TooltipLabel.SetText(GlobalData.GetLocalizedString(aChaosRitual.Tooltip));
				RNRInventoryItem aChaosRitualSpell = GlobalData.Player.Inventory.GetItem("Chaos Ritual");
				YouOwnFont.text = (aChaosRitualSpell != null) ? "1" : "-";
				CostFont.text = (aChaosRitualSpell != null) ? "-" : UnityHelper.GetNumberFormattedString(_merchant.UniqueItemCost);
				aPurchasable = (aChaosRitualSpell == null);
			}
			// Compared against UniqueItemCost whether or not the item is already owned.
			aHasEnoughSouls = GlobalData.Player.Inventory.SoulCount >= _merchant.UniqueItemCost;
		}
		else
		{
			// Neither flag changes on this path, so "-" is drawn in the normal colours.
			NameFont.gameObject.SetActive(false);
			TooltipLabel.gameObject.SetActive(false);
			YouOwnFont.text = "-";
			CostFont.text = "-";
		}
		// The soul total is refreshed on every call, because selecting a slot is the usual trigger
		// after a trade.
		SoulFont.text = UnityHelper.GetNumberFormattedString(GlobalData.Player.Inventory.SoulCount);

		// White multiply and black screen leave the text colour unchanged. Reading
		// renderer.material gives this renderer its own material instance in Unity, so the tint
		// stays on this text only. RNRHelper.AddMaterialDestructor is called on the same object
		// after each change.
		CostFont.renderer.material.SetColor("_Multiply", aHasEnoughSouls ? Color.white : CannotPurchaseMultiply);
		CostFont.renderer.material.SetColor("_Screen", aHasEnoughSouls ? Color.black : CannotPurchaseScreen);
		RNRHelper.AddMaterialDestructor(CostFont.gameObject);
		YouOwnFont.renderer.material.SetColor("_Multiply", aPurchasable ? Color.white : CannotPurchaseMultiply);
		YouOwnFont.renderer.material.SetColor("_Screen", aPurchasable ? Color.black : CannotPurchaseScreen);
		RNRHelper.AddMaterialDestructor(YouOwnFont.gameObject);
	}

	/// <summary>
	/// Sell-mode details come only from the player's inventory, with the merchant's sell value as
	/// the price. The cost text is always drawn in normal colours. Only the owned count is tinted,
	/// when the player holds none.
	/// </summary>
	private void ShowSellInfo(RNRShopSlot aShopSlot)
	{
		RNRInventoryItem aPlayerItem = GlobalData.Player.Inventory.GetItem(aShopSlot.ItemName);
		bool aPurchasable = true;

		if (aPlayerItem != null)
		{
			NameFont.gameObject.SetActive(true);
			NameFont.text		= GlobalData.GetLocalizedString(aPlayerItem.DisplayName);
			TooltipLabel.gameObject.SetActive(true);
			TooltipLabel.SetText(GlobalData.GetLocalizedString(aPlayerItem.Tooltip));
			YouOwnFont.text		= aPlayerItem.GetCount().ToString();
			CostFont.text		= UnityHelper.GetNumberFormattedString(_merchant.GetSellValue(aShopSlot.ItemName));
			// An inventory entry with a count of 0 shows "0" and is tinted as unsellable.
			aPurchasable		= aPlayerItem.GetCount() > 0;
		}
		else
		{
			NameFont.gameObject.SetActive(false);
			TooltipLabel.gameObject.SetActive(false);
			YouOwnFont.text		= "-";
			CostFont.text		= "-";
			aPurchasable = false;
		}
		SoulFont.text = UnityHelper.GetNumberFormattedString(GlobalData.Player.Inventory.SoulCount);

		CostFont.renderer.material.SetColor("_Multiply", Color.white);
		CostFont.renderer.material.SetColor("_Screen", Color.black);
		RNRHelper.AddMaterialDestructor(CostFont.gameObject);
		YouOwnFont.renderer.material.SetColor("_Multiply", (aPurchasable ? Color.white : CannotPurchaseMultiply));
		YouOwnFont.renderer.material.SetColor("_Screen", (aPurchasable ? Color.black : CannotPurchaseScreen));
		RNRHelper.AddMaterialDestructor(YouOwnFont.gameObject);
	}

	/// <summary>
	/// Reacts to a click on a slot. The UNIQUE slot can only be bought: it needs buy mode,
	/// slot.IsPurchasable(_merchant) and enough souls, and it opens a purchase prompt instead of
	/// the transaction panel. If the player can't afford it, nothing happens. Ordinary items work
	/// out a unit price and a maximum quantity, dim the other slots and open the transaction panel.
	/// </summary>
	private void BeginTransaction(RNRMenuItem aItem)
	{
		RNRShopSlot aShopSlot = aItem.GetComponent<RNRShopSlot>();
		int aMaximumTransactionAmount = 0;
		int aUnitCost = 0;
		if (aShopSlot.ItemName == "UNIQUE")
		{
			//unique item
			if (!aShopSlot.IsPurchasable(_merchant) || !IsBuyMode )
			{
				return;
			}

			if (GlobalData.Player.Inventory.SoulCount >= _merchant.UniqueItemCost)
			{
				string aIcon = string.Empty;
				string aDescription = string.Empty;
				if (_merchant.UniqueItemName == "Green Amulet")
				{
					aIcon = "INV_AmuletGreen";
					aDescription = "UPGRADE_GREENAMULET_PURCHASE";
				}
				else if (_merchant.UniqueItemName == "Item Bag")
				{
					aIcon = "INV_Bag";
					aDescription = "UPGRADE_ITEMBAG_PURCHASE";
				}
				else if (_merchant.UniqueItemName == "Dead Finger")
				{
					aIcon = "INV_DeadFinger";
					aDescription = "UPGRADE_DEADFINGER_PURCHASE";
				}
				else if (_merchant.UniqueItemName == "God Eye")
				{
					aIcon = "INV_GodEye";
					aDescription = "UPGRADE_GODEYE_PURCHASE";
				}
				else if (_merchant.UniqueItemName == "Tattoo")
				{
					aIcon = "INV_Tatoo";
					aDescription = "UPGRADE_TATTOO_PURCHASE";
				}
				else if (_merchant.UniqueItemName == "Vampiric Ring")
				{
					aIcon = "INV_VampiricRing";
					aDescription = "UPGRADE_VAMPIRICRING_PURCHASE";
				}
				else if (_merchant.UniqueItemName == "Hellfire Tornado")
				{
					RNRInventoryItem aInferno = GlobalData.GetItem("Inferno");
					aIcon = aInferno.GetGUIIcon();
					aDescription = aInferno.NewItemTooltip;
				}
				else if (_merchant.UniqueItemName == "Infinite Maw")
				{
					RNRInventoryItem aBanshee = GlobalData.GetItem("Black Curse");
					aIcon = aBanshee.GetGUIIcon();
					aDescription = aBanshee.NewItemTooltip;
				}
				else if (_merchant.UniqueItemName == "Meteor Shower")
				{
					RNRInventoryItem aMeteor = GlobalData.GetItem("Meteor");
					aIcon = aMeteor.GetGUIIcon();
					aDescription = aMeteor.NewItemTooltip;
				}
				else if (_merchant.UniqueItemName == "Door to Suffering")
				{
					RNRInventoryItem aChaosRitual = GlobalData.GetItem("Chaos Ritual");
					aIcon = aChaosRitual.GetGUIIcon();
					aDescription = aChaosRitual.NewItemTooltip;
				}
				// The prompt calls back into this panel's gameObject by the method name
				// "PurchaseUpgradeItem", so renaming that method breaks the callback. If no branch
				// matched, the icon and description are empty strings.
				RNRGameManager.OpenPurchaseDialogPrompt(aIcon, aDescription, gameObject, "PurchaseUpgradeItem");
			}
			
			return;
		}

		RNRInventoryItem aStaticItemData = GlobalData.GetItem(aShopSlot.ItemName);
		RNRInventoryItem aPlayerItemData = GlobalData.Player.Inventory.GetItem(aShopSlot.ItemName);
		
		if (IsBuyMode)
		{
			// This reads (owned and count equals max) or (not stocked). There is no BabaYaga
			// exception here: an item the merchant reports as unstocked can't be bought even if
			// ShowBuyInfo displays it.
			if (aPlayerItemData != null && aPlayerItemData.Count == aPlayerItemData.GetMaxCount() || !_merchant.IsItemStocked(aShopSlot.ItemName))
			{
				return;
			}
			aUnitCost = _merchant.GetPurchaseCost(aShopSlot.ItemName);
			// Clicking a slot whose gameObject is inactive, or not being able to afford a single
			// unit, does nothing.
			if (!aShopSlot.gameObject.activeSelf || (GlobalData.Player.Inventory.SoulCount < aUnitCost))
			{
				return;
			}
			else
			{
				// Example: 350 souls at a unit cost of 100 gives 3, capped by a static max of 10,
				// so 3. If the player already holds 8 of a max of 10, the next step lowers it to
				// 2.
				aMaximumTransactionAmount = Mathf.Min(GlobalData.Player.Inventory.SoulCount/aUnitCost, aStaticItemData.GetMaxCount());
				if (aPlayerItemData != null)
				{
					aMaximumTransactionAmount = Mathf.Min(aMaximumTransactionAmount, aPlayerItemData.GetMaxCount()-aPlayerItemData.Count);
				}
			}
		}
		else
		{
			//must have item in order to sell it
			if (aPlayerItemData == null || aPlayerItemData.GetCount() < 1)
			{
				return;
			}
			// The player may sell the whole stack, each unit at the merchant's sell value.
			aMaximumTransactionAmount = aPlayerItemData.GetCount();
			aUnitCost = _merchant.GetSellValue(aShopSlot.ItemName);
		}

		// The other slots stay dimmed and the texts hidden until EnableTextObjects is called.
		DisableTextObjects();

		// The arguments are the item name, its localized display name, the unit price, a starting
		// quantity of 1, the maximum quantity, the direction of the trade and whether the merchant
		// is BabaYaga.
		RNRGameManager.OpenTransactionPanel(aShopSlot.ItemName, GlobalData.GetLocalizedString(aStaticItemData.DisplayName), aUnitCost, 1, aMaximumTransactionAmount, IsBuyMode, (_merchant.MerchantType == EventsDelegatesAndEnums.MerchantType.BabaYaga));
	}

	/// <summary>
	/// Callback from the purchase prompt. It grants the unique item either by setting the player's
	/// upgrade flag or by adding one of the matching inventory item. It then spends UniqueItemCost
	/// and redraws the grid so the slot shows as owned. It doesn't check affordability itself,
	/// since BeginTransaction did that before opening the prompt. The souls are spent even if no
	/// name branch matches.
	/// </summary>
	public void PurchaseUpgradeItem()
	{
		if (_merchant.UniqueItemName == "Green Amulet")
		{
			GlobalData.Player.HasGreenAmulet = true;
		}
		else if (_merchant.UniqueItemName == "Item Bag")
		{
			GlobalData.Player.HasItemBag = true;
		}
		else if (_merchant.UniqueItemName == "Dead Finger")
		{
			GlobalData.Player.HasDeadFinger = true;
		}
		else if (_merchant.UniqueItemName == "God Eye")
		{
			GlobalData.Player.HasGodEye = true;
		}
		else if (_merchant.UniqueItemName == "Tattoo")
		{
			GlobalData.Player.HasTattoo = true;
		}
		else if (_merchant.UniqueItemName == "Vampiric Ring")
		{
			GlobalData.Player.HasVampiricRing = true;
		}
		else if (_merchant.UniqueItemName == "Hellfire Tornado")
		{
			GlobalData.Player.Inventory.AddItem("Inferno", 1);
		}
		else if (_merchant.UniqueItemName == "Infinite Maw")
		{
			GlobalData.Player.Inventory.AddItem("Black Curse", 1);
		}
		else if (_merchant.UniqueItemName == "Meteor Shower")
		{
			GlobalData.Player.Inventory.AddItem("Meteor", 1);
		}
		else if (_merchant.UniqueItemName == "Door to Suffering")
		{
			GlobalData.Player.Inventory.AddItem("Chaos Ritual", 1);
		}
		GlobalData.Player.Inventory.SpendSouls(_merchant.UniqueItemCost);
		UpdateItemGrid();
	}

	/// <summary>
	/// Hides the detail texts and tints every renderer under each slot except the selected one with
	/// the global inactive colours. The slot being traded stays highlighted.
	/// </summary>
	private void DisableTextObjects()
	{
		TextBoxObjects.SetActive(false);
		for (int i = 0; i < MenuItems.Count; i++)
		{
			RNRMenuItem aMenuItem = MenuItems[i];
			if (aMenuItem == SelectedItem)
			{
				continue;
			}
			RNRShopSlot aShopSlot = aMenuItem.GetComponent<RNRShopSlot>();
			if (aShopSlot != null)
			{
				Renderer[] aRenderers = aShopSlot.GetComponentsInChildren<Renderer>();
				for (int j = 0; j < aRenderers.Length; j++)
				{
					Renderer aRenderer = aRenderers[j];
					aRenderer.material.SetColor("_Multiply", GlobalData.Instance.MenuInactiveMultiply);
					aRenderer.material.SetColor("_Screen", GlobalData.Instance.MenuInactiveScreen);
					RNRHelper.AddMaterialDestructor(aRenderer.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Restores the identity tint on every slot except the selected one and shows the texts again.
	/// The soul total is refreshed so it reflects any completed trade.
	/// </summary>
	public void EnableTextObjects()
	{
		TextBoxObjects.SetActive(true);
		for (int i = 0; i < MenuItems.Count; i++)
		{
			RNRMenuItem aMenuItem = MenuItems[i];
			if (aMenuItem == SelectedItem)
			{
				continue;
			}
			RNRShopSlot aShopSlot = aMenuItem.GetComponent<RNRShopSlot>();
			if (aShopSlot != null)
			{
				Renderer[] aRenderers = aShopSlot.GetComponentsInChildren<Renderer>();
				for (int j = 0; j < aRenderers.Length; j++)
				{
					Renderer aRenderer = aRenderers[j];
					aRenderer.material.SetColor("_Multiply", Color.white);
					aRenderer.material.SetColor("_Screen", Color.black);
					RNRHelper.AddMaterialDestructor(aRenderer.gameObject);
				}
			}
		}
		SoulFont.text = UnityHelper.GetNumberFormattedString(GlobalData.Player.Inventory.SoulCount);
	}

	/// <summary>
	/// The aItem argument is unused, which is why OpenShop can pass null. The two tabs swap local z
	/// between 8 and -10 and swap their selected and unselected sprites. SetSellMode does the
	/// mirror image.
	/// </summary>
	public void SetBuyMode(RNRMenuItem aItem)
	{
		IsBuyMode = true;
		Vector3 aBuyPos = BuyTab.transform.localPosition;
		aBuyPos.z = 8;
		Vector3 aSellPos = SellTab.transform.localPosition;
		aSellPos.z = -10;
		BuyTab.transform.localPosition = aBuyPos;
		SellTab.transform.localPosition = aSellPos;
		_buyTabSprite.SetSprite(_buyTabSprite.atlas, _buyTabSprite.atlas.GetIndexByName(SelectedTab));
		_sellTabSprite.SetSprite(_sellTabSprite.atlas, _sellTabSprite.atlas.GetIndexByName(UnSelectedTab));
		UpdateItemGrid();
	}

	public void SetSellMode(RNRMenuItem aItem)
	{
		IsBuyMode = false;
		Vector3 aBuyPos = BuyTab.transform.localPosition;
		aBuyPos.z = -10;
		Vector3 aSellPos = SellTab.transform.localPosition;
		aSellPos.z = 8;
		BuyTab.transform.localPosition = aBuyPos;
		SellTab.transform.localPosition = aSellPos;
		_buyTabSprite.SetSprite(_buyTabSprite.atlas, _buyTabSprite.atlas.GetIndexByName(UnSelectedTab));
		_sellTabSprite.SetSprite(_sellTabSprite.atlas, _sellTabSprite.atlas.GetIndexByName(SelectedTab));
		UpdateItemGrid();
	}

	/// <summary>
	/// Brings every slot's icon up to date with the mode, merchant stock and player inventory. It
	/// then makes sure something is selected and refreshes the detail texts. Non-slot items are
	/// skipped.
	/// </summary>
	private void UpdateItemGrid()
	{
		for(int iSlot = 0; iSlot < MenuItems.Count; iSlot++)
		{
			RNRShopSlot aShopSlot = MenuItems[iSlot].GetComponent<RNRShopSlot>();
			
			if(aShopSlot == null)
			{
				continue;
			}
			
			if (IsBuyMode)
			{
				RNRShopItemInfo aShopItemInfo = _merchant.GetItemInfo(aShopSlot.ItemName);
				// Each slot in buy mode is passed -1000 through UpdateCountIcon before its icon is
				// decided.
				aShopSlot.UpdateCountIcon(-1000);
				// Unlike ShowBuyInfo, the BabaYaga case here also needs the merchant to have item
				// info for the slot.
				if ((aShopItemInfo != null && aShopItemInfo.IsItemStocked) || (aShopItemInfo != null && _merchant.MerchantType == EventsDelegatesAndEnums.MerchantType.BabaYaga && GlobalData.Instance.ActiveSaveData.BabaYagaItems.Contains(aShopSlot.ItemName)))
				{
					RNRInventoryItem aItem = GlobalData.GetItem(aShopSlot.ItemName);
					aShopSlot.Icon.gameObject.SetActive(true);
					aShopSlot.Icon.enabled = true;
					aShopSlot.Icon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName(GlobalData.GetItem(aShopSlot.ItemName).GetGUIIcon()));
				}
				else if (aShopSlot.ItemName == "UNIQUE" && _merchant.HasUniqueItem)
				{
					// The unique slot shows its wares only while the player doesn't own the item.
					// An unmatched name leaves this false, and the flag goes to
					// SetUniquePurchasable with the owned colours.
					bool aDisplayWares = false;

					//unique item
					if (_merchant.UniqueItemName == "Green Amulet")
					{
						aDisplayWares = !GlobalData.Player.HasGreenAmulet;
					}
					else if (_merchant.UniqueItemName == "Item Bag")
					{
						aDisplayWares = !GlobalData.Player.HasItemBag;
					}
					else if (_merchant.UniqueItemName == "Dead Finger")
					{
						aDisplayWares = !GlobalData.Player.HasDeadFinger;
					}
					else if (_merchant.UniqueItemName == "God Eye")
					{
						aDisplayWares = !GlobalData.Player.HasGodEye;
					}
					else if (_merchant.UniqueItemName == "Tattoo")
					{
						aDisplayWares = !GlobalData.Player.HasTattoo;
					}
					else if (_merchant.UniqueItemName == "Vampiric Ring")
					{
						aDisplayWares = !GlobalData.Player.HasVampiricRing;
					}
					else if (_merchant.UniqueItemName == "Hellfire Tornado")
					{
						RNRInventoryItem anInferno = GlobalData.Player.Inventory.GetItem("Inferno");
						aDisplayWares = (anInferno == null);
					}
					else if (_merchant.UniqueItemName == "Infinite Maw")
					{
						RNRInventoryItem aBanshee = GlobalData.Player.Inventory.GetItem("Black Curse");
						aDisplayWares = (aBanshee == null);
					}
					else if (_merchant.UniqueItemName == "Meteor Shower")
					{
						RNRInventoryItem aMeteor = GlobalData.Player.Inventory.GetItem("Meteor");
						aDisplayWares = (aMeteor == null);
					}
					else if (_merchant.UniqueItemName == "Door to Suffering")
					{
						RNRInventoryItem aChaosRitual = GlobalData.Player.Inventory.GetItem("Chaos Ritual");
						aDisplayWares = (aChaosRitual == null);
					}

					aShopSlot.SetUniquePurchasable(aDisplayWares, UniqueOwnedMultiply, UniqueOwnedScreen);
				}
				else
				{
					// Only the icon renderer is disabled. Its gameObject stays active.
					aShopSlot.Icon.enabled = false;
				}
			}
			else
			{
				RNRInventoryItem aItem = GlobalData.Player.Inventory.GetItem(aShopSlot.ItemName);
				// In sell mode the UNIQUE slot is handed to its own SetSellMode and never shows an
				// inventory item.
				if (aShopSlot.ItemName == "UNIQUE")
				{
					aShopSlot.SetSellMode();
				}
				else if (aItem != null)
				{
					aShopSlot.Icon.gameObject.SetActive(true);
					aShopSlot.Icon.enabled = true;
					aShopSlot.Icon.SetSprite(GlobalData.Instance.GUIAtlas, GlobalData.Instance.GUIAtlas.GetIndexByName(aItem.GetGUIIcon()));
					aShopSlot.Icon.Commit();
					aShopSlot.UpdateCountIcon(aItem.GetCount());
				}
				else
				{
					aShopSlot.Icon.enabled = false;
				}
			}
		}
		
		// MenuItems[0] throws if the panel has no menu items.
		if(SelectedItem == null)
		{
			SelectMenuItem(MenuItems[0]);
		}
		
		ShowBuySellInfo(SelectedItem);
	}

	/// <summary>
	/// The order matters. FindMenuItems fills MenuItems, the tab sprites must exist before
	/// SetBuyMode or SetSellMode uses them, and _merchant must be set before those calls redraw the
	/// grid.
	/// </summary>
	public void OpenShop(RNRMerchant aMerchant, bool aIsBuyMode)
	{
		FindMenuItems();
		_sellTabSprite = SellTab.GetComponentInChildren<exSprite>();
		_buyTabSprite = BuyTab.GetComponentInChildren<exSprite>();
		_merchant = aMerchant;
		if (aIsBuyMode)
		{
			SetBuyMode(null);
		}
		else
		{
			SetSellMode(null);
		}
	}

	public override void HandleCustomInput()
	{
		// Either cycle button flips between buy and sell mode.
		if(RNRInputHandler.GetCycleSlotBDownButtonDown() || RNRInputHandler.GetCycleSlotBUpButtonDown())
		{
			if (IsBuyMode)
			{
				SetSellMode(SelectedItem);
			}
			else
			{
				SetBuyMode(SelectedItem);
			}
		}
	}

	public override void ClosePanel()
	{
		// Takes the panel just below this one on the ActivePanels stack. The `as` cast gives null
		// if that panel isn't an RNRConversationPanel, and the next line would then throw. The
		// stack must also hold at least two panels.
		RNRConversationPanel aConversationPanel = RNRGameManager.Instance.InputHandler.ActivePanels[RNRGameManager.Instance.InputHandler.ActivePanels.Count-2] as RNRConversationPanel;
		aConversationPanel.EnableConversationText();
		// Pushes the soul total, which trades may have changed, to the inventory HUD before
		// closing.
		GlobalData.UIManager.InventoryUI.SetSoulCount();
		base.ClosePanel();
	}

	public override void ReopenPanel()
	{
		// The grid is redrawn at once, and the soul texts are refreshed again at the end of the
		// frame. The coroutine is started by name, so the method name must match.
		StartCoroutine("ForceUpdateSoulAmount");
		UpdateItemGrid();
	}

	private IEnumerator ForceUpdateSoulAmount()
	{
		// Waits until the end of the frame before reading SoulCount, then updates both the shop's
		// label and the inventory HUD label and reshows the selected slot's details.
		yield return new WaitForEndOfFrame();
		SoulFont.text = UnityHelper.GetNumberFormattedString(GlobalData.Player.Inventory.SoulCount);
		SoulFont.Commit();
		GlobalData.UIManager.InventoryUI.UpdateSoulsLabel();
		ShowBuySellInfo(SelectedItem);
	}

	public override void OnMenuDown()
	{
		// Stores the selection before the base class moves it, for UpdateSelectionOrder to use
		// when Back is reached.
		_lastSelectedItem = SelectedItem;
		base.OnMenuDown();
	}

	#endregion
}
