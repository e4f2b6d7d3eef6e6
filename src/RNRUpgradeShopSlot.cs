/*
 * Sets up an upgrade shop slot from the player's inventory, deciding whether it is unavailable,
 * buyable or already bought, and greys it out once purchased.
 */
using UnityEngine;

public class RNRUpgradeShopSlot : MonoBehaviour {

	public bool CanBePurchased = true;

	public RNRSpriteFader Highlight;
	public exSprite Background;

	public exSprite UpgradeIcon;
	public RNRSpriteFader PurchasedCheck;

	public string UpgradeNameID = string.Empty;
	public string UpgradTooltipID = string.Empty;
	public int SOTICost = 1;
	public int SoulCost = 1000;
	public string ItemName = string.Empty;
	public bool IsPrimaryUpgrade = true;

	public void Initialize() {

		// Setup based on the player upgrades
		bool canBuy = true;
		// The shield uses dedicated inventory flags; && binds tighter than ||, so only the upgrade
		// matching IsPrimaryUpgrade is checked.
		if (ItemName == "Shield") {
			CanBePurchased = GlobalData.Player.Inventory.HasShield;
			if (!GlobalData.Player.Inventory.HasShield || (IsPrimaryUpgrade && GlobalData.Player.Inventory.HasShieldUpgradePrimary || !IsPrimaryUpgrade && GlobalData.Player.Inventory.HasShieldUpgradeSecondary)) {
				canBuy = false;
			}
		}
		else {
			// Any other item must be an INVAbility in the inventory; otherwise the slot is
			// unavailable and can't be bought.
			INVAbility ability = GlobalData.Player.Inventory.GetItem(ItemName) as INVAbility;
			CanBePurchased = (ability != null);
			if (ability != null) {
				if (IsPrimaryUpgrade && ability.HasPrimaryUpgrade || !IsPrimaryUpgrade && ability.HasSecondaryUpgrade) {
					canBuy = false;
				}
			}
			else {
				canBuy = false;
			}
		}

		// Three outcomes: a base item not owned hides the icon, a buyable slot leaves the check
		// clear, and an owned upgrade greys the slot and shows the check.
		if (!CanBePurchased) {
			UpgradeIcon.enabled = false;
			PurchasedCheck.SetAlpha(0.0f);
		}
		else if (canBuy) {
			CanBePurchased = true;
			PurchasedCheck.SetAlpha(0.0f);
		}
		else {
			SetPurchasedState();
			// Forces the check fully visible right after SetPurchasedState calls FadeSpriteIn, so
			// it shows immediately on setup.
			PurchasedCheck.SetAlpha(1.0f);
		}

		Highlight.SetAlpha(0.0f);
	}

	/// <summary>
	/// Greys the background and icon with the menu's inactive colours and blocks further purchase.
	/// </summary>
	public void SetPurchasedState() {
		
		Background.renderer.material.SetColor("_Multiply", GlobalData.Instance.MenuInactiveMultiply);
		Background.renderer.material.SetColor("_Screen", GlobalData.Instance.MenuInactiveScreen);
		RNRHelper.AddMaterialDestructor(Background.gameObject);
		
		UpgradeIcon.renderer.material.SetColor("_Multiply", GlobalData.Instance.MenuInactiveMultiply);
		UpgradeIcon.renderer.material.SetColor("_Screen", GlobalData.Instance.MenuInactiveScreen);
		RNRHelper.AddMaterialDestructor(UpgradeIcon.gameObject);
		
		PurchasedCheck.FadeSpriteIn();
		CanBePurchased = false;
	}
}
