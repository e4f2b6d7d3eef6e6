/*
 * Shop entry that tracks whether its item can be bought, tints or marks itself to match, and shows
 * a stock count.
 */
using UnityEngine;

public class RNRShopSlot : MonoBehaviour {

	public string ItemName = string.Empty;
	public int Index;

	public exSprite Icon;
	public exSpriteFont CountLabel;

	private bool _isPurchasable;

	/// <summary>
	/// For the Baba Yaga merchant, items already in the active save's BabaYagaItems count as
	/// purchasable whatever SetUniquePurchasable set.
	/// </summary>
	public bool IsPurchasable(RNRMerchant aMerchant) {
		if (aMerchant.MerchantType == EventsDelegatesAndEnums.MerchantType.BabaYaga && GlobalData.Instance.ActiveSaveData.BabaYagaItems.Contains(ItemName)) {
			return true;
		}
		return _isPurchasable;
	}
	
	public void SetUniquePurchasable(bool aIsPurchasable, Color aMultiply, Color aScreen) {
		// Disable the sprites we don't need
		exSprite[] sprites = GetComponentsInChildren<exSprite>();
		
		// Sprites named with Check show only for items that can't be bought; other sprites are
		// tinted only in that case and otherwise keep their current colours.
		foreach(exSprite sprite in sprites) {
			if (sprite.name.Contains("Check")) {
				if (aIsPurchasable) {
					sprite.enabled = false;
				}
				else {
					sprite.enabled = true;
				}
			}
			
			else if (!aIsPurchasable){
				sprite.renderer.material.SetColor("_Multiply", aMultiply);
				sprite.renderer.material.SetColor("_Screen", aScreen);
			}
		}
		Icon.enabled = true;
		_isPurchasable = aIsPurchasable;
	}

	/// <summary>
	/// Sell mode hides the checks and the item icon and resets every other sprite to neutral
	/// colours.
	/// </summary>
	public void SetSellMode() {
		// Disable the sprites we don't need
		exSprite[] sprites = GetComponentsInChildren<exSprite>();
		
		foreach(exSprite sprite in sprites) {
			if (sprite.name.Contains("Check")) {
				sprite.enabled = false;
			}
			
			else {
				sprite.renderer.material.SetColor("_Multiply", Color.white);
				sprite.renderer.material.SetColor("_Screen", Color.black);
			}
		}
		Icon.enabled = false;
	}

	public void UpdateCountIcon(int aCount) {
		if (CountLabel == null)
			return;

		// Negative counts hide the label; zero is shown as 0.
		if (aCount >= 0) {
			CountLabel.enabled = true;
			CountLabel.text = aCount.ToString();
			CountLabel.Commit();
		}
		else
			CountLabel.enabled = false;
	}


}
