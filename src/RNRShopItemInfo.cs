/// <summary>
/// One catalogue entry: item name, purchase cost, sell value and stock flag.
/// </summary>
[System.Serializable]
public class RNRShopItemInfo
{
	public string ItemName = string.Empty;
	public int PurchaseCost = 100;
	public int SellValue = 50;
	public bool IsItemStocked = false;
}
