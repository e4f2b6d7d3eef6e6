/*
 * Holds a merchant's shop catalogue and answers price and stock queries by item name.
 * InitializeShopInfos replaces a merchant's list with one default entry per known item. OpenShop
 * opens the shop panel for this merchant. Each lookup scans ShopInfos in order and uses the first
 * entry whose name matches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RNRMerchant : MonoBehaviour
{	
	public bool HasUniqueItem = false;
	public int UniqueItemCost = 1000;
	public string UniqueItemName = string.Empty;
	public EventsDelegatesAndEnums.MerchantType MerchantType = EventsDelegatesAndEnums.MerchantType.Standard;
	public List<RNRShopItemInfo> ShopInfos = new List<RNRShopItemInfo>();
	
	public static void InitializeShopInfos(RNRMerchant aMerchant)
	{
		// Clearing first discards any hand-set prices or stock flags, so every call leaves exactly
		// nineteen entries at cost 100, sell value 50 and unstocked.
		aMerchant.ShopInfos.Clear();
	
		RNRShopItemInfo info = null;
		
		// A fresh instance per entry keeps any two items from sharing one object.
		info = new RNRShopItemInfo();
		info.ItemName = "Bit of Chaos";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Bomb";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Jar of Eyeballs";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Pile of Gunk";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Robot Parts";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Rotten Toe";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Vortex Bomb";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Blood of the Innocent";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Essence of Fire";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Essence of Ice";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Faerie Wing";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Heart of the Innocent";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Phoenix Feather";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Rabbit Foot";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Spinal Cord";
		aMerchant.ShopInfos.Add(info);
		
		info = new RNRShopItemInfo();
		info.ItemName = "Wisp Dust";
		aMerchant.ShopInfos.Add(info);

		info = new RNRShopItemInfo();
		info.ItemName = "Hourglass";
		aMerchant.ShopInfos.Add(info);


		info = new RNRShopItemInfo();
		info.ItemName = "Essence of Shadow";
		aMerchant.ShopInfos.Add(info);

		info = new RNRShopItemInfo();
		info.ItemName = "Essence of Light";
		aMerchant.ShopInfos.Add(info);
	}

	[RNRMessengableAttribute]
	public void OpenShop()
	{
		RNRGameManager.OpenShopPanel(this, true);
	}
	
	public bool IsItemStocked(string aItemName)
	{	
		// For a BabaYaga merchant, an item listed in the save's BabaYaga items counts as stocked
		// even when its entry says otherwise or is missing.
		if(MerchantType == EventsDelegatesAndEnums.MerchantType.BabaYaga && GlobalData.Instance.ActiveSaveData.BabaYagaItems.Contains(aItemName))
			return true;
		
		for(int i = 0; i < ShopInfos.Count; ++i)
		{
			RNRShopItemInfo item = ShopInfos[i];
			if(item.ItemName == aItemName)
				return item.IsItemStocked;			
		}
		
		// Names not in the catalogue count as not stocked.
		return false;
	}
	
	public int GetPurchaseCost(string aItemName)
	{
		for(int i = 0; i < ShopInfos.Count; ++i)
		{
			RNRShopItemInfo item = ShopInfos[i];
			if(item.ItemName == aItemName)
				return item.PurchaseCost;			
		}

		// -1 marks a name that is not in the catalogue, so callers must check for it before
		// treating the value as a price.
		return -1;
	}
	
	public int GetSellValue(string aItemName)
	{
		for(int i = 0; i < ShopInfos.Count; ++i)
		{
			RNRShopItemInfo item = ShopInfos[i];
			if(item.ItemName == aItemName)
				return item.SellValue;			
		}
	
		// Same -1 result as GetPurchaseCost when no entry matches.
		return -1;
	}
	
	public RNRShopItemInfo GetItemInfo(string aItemName)
	{
		for(int i = 0; i < ShopInfos.Count; ++i)
		{
			RNRShopItemInfo item = ShopInfos[i];
			if(item.ItemName == aItemName)
				return item;			
		}
	
		// Null when no entry has that name.
		return null;
	}
}
