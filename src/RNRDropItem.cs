/*
 * Makes a ground pickup whose effect is chosen by an item name string. SetItemType stores the name
 * and picks an icon from the drop or GUI atlas. For inventory consumables it also keeps the item,
 * so Update adds it to the inventory. Once the player is within range, Update applies the named
 * effect, plays the pickup sound, opens a prompt for upgrade-style items, checks the hoarder
 * achievement and destroys the object. Without IsTest the spawner must call SetItemType; if it
 * does not, collecting the pickup only logs a warning.
 */
using System;
using UnityEngine;

public class RNRDropItem : MonoBehaviour
{
	private string _itemName = string.Empty;

	public bool IsTest;

	public int LargeHealth = 10;

	public int LargeHealthSouls = 25;

	public int SmallHealth = 3;

	public int SmallHealthSouls = 5;

	public int LargeMana = 10;

	public int LargeManaSouls = 25;

	public int SmallMana = 3;

	public int SmallManaSouls = 5;

	public float Radius = 20f;

	public string DropSquashAnim = string.Empty;

	public string KeyName = string.Empty;

	public string TestItem = string.Empty;

	private float _pickupDistance;

	public string PotionUpgrade1TextID = "POTION_UPGRADE_1";

	public string PotionUpgrade2TextID = "POTION_UPGRADE_2";

	public string TatooTextID = "TATOO_TEXTID";

	public string ItemBagTextID = "ITEM_BAG";

	public string GodEyeTextID = "GOD_EYE";

	private RNRInventoryItem _item;

	private exSprite _sprite;

	private RNRSoundFX _soundFX;

	private void Awake()
	{
		this._sprite = base.GetComponentInChildren<exSprite>();
		this._soundFX = base.GetComponent<RNRSoundFX>();
	}

	private void Start()
	{
		if (this.IsTest)
		{
			this.SetItemType(this.TestItem);
		}
		this._pickupDistance = this.Radius + GlobalData.Player.Radius;
	}

	private void Update()
	{
		// Pickup uses Radius alone, measured on x and y only.
		if (Vector2.Distance(base.transform.position, GlobalData.Player.VisualCenter.position) < this.Radius)
		{
			string textID = string.Empty;
			if (this._item != null)
			{
				int addAmount = 1;
				// The first pickup of an item adds FirstAddAmount, and later ones add
				// NormalAddAmount.
				if (GlobalData.Player.Inventory.ContainsItem(this._itemName))
				{
					addAmount = this._item.NormalAddAmount;
				}
				else
				{
					addAmount = this._item.FirstAddAmount;
				}
				GlobalData.Player.Inventory.AddItem(this._itemName, addAmount);
			}
			else if (this._itemName == "Large Health Pickup")
			{
				// A player at full health gets souls instead; with the defaults that is 25 souls
				// rather than 10 HP for a large pickup.
				if (GlobalData.Player.HealthComponent.HitPoints >= GlobalData.Player.HealthComponent.MaxHP)
				{
					GlobalData.Player.GainSouls(this.LargeHealthSouls);
				}
				else
				{
					GlobalData.Player.HealDamage(this.LargeHealth);
				}
			}
			else if (this._itemName == "Small Health Pickup")
			{
				if (GlobalData.Player.HealthComponent.HitPoints >= GlobalData.Player.HealthComponent.MaxHP)
				{
					GlobalData.Player.GainSouls(this.SmallHealthSouls);
				}
				else
				{
					GlobalData.Player.HealDamage(this.SmallHealth);
				}
			}
			else if (this._itemName == "Large Mana Pickup")
			{
				if (GlobalData.Player.Mana >= GlobalData.Player.MaxHealth)
				{
					GlobalData.Player.GainSouls(this.LargeManaSouls);
				}
				else
				{
					GlobalData.Player.HealMana(this.LargeMana);
				}
			}
			else if (this._itemName == "Small Mana Pickup")
			{
				if (GlobalData.Player.Mana >= GlobalData.Player.MaxHealth)
				{
					GlobalData.Player.GainSouls(this.SmallManaSouls);
				}
				else
				{
					GlobalData.Player.HealMana(this.SmallMana);
				}
			}
			else if (this._itemName == "Key")
			{
				GlobalData.Player.Inventory.GainKey(1, this.KeyName);
			}
			else if (this._itemName == "Large Soul")
			{
				GlobalData.Player.GainSouls(25);
			}
			else if (this._itemName == "Potion Upgrade 1")
			{
				// Creates the bottle first if the player has none, so the upgrade has a bottle to
				// apply to.
				INVBloodOfTheInnocent potionBottle = this.GetPotionBottleIfNone();
				// A level-2 bottle is never lowered to level 1; the method returns before the
				// pickup is used up or destroyed.
				if (potionBottle.UpgradeLevel == 2)
				{
					return;
				}
				potionBottle.UpgradeLevel = 1;
				textID = this.PotionUpgrade1TextID;
				GlobalData.Player.Inventory.UpdatePotionBottleArt();
			}
			else if (this._itemName == "Potion Upgrade 2")
			{
				INVBloodOfTheInnocent potionBottle = this.GetPotionBottleIfNone();
				potionBottle.UpgradeLevel = 2;
				textID = this.PotionUpgrade2TextID;
				GlobalData.Player.Inventory.UpdatePotionBottleArt();
			}
			else if (this._itemName == "Rune of Power")
			{
				GlobalData.Player.HasTattoo = true;
				textID = this.TatooTextID;
			}
			else if (this._itemName == "Demon Horn")
			{
				GlobalData.Player.Inventory.AddItem("Demon Horn", 1);
			}
			else if (this._itemName == "Item Bag")
			{
				GlobalData.Player.HasItemBag = true;
				textID = this.ItemBagTextID;
			}
			else if (this._itemName == "God Eye")
			{
				GlobalData.Player.HasGodEye = true;
				textID = this.GodEyeTextID;
			}
			else
			{
				Debug.LogWarning("Improper item was set on the dropped item");
			}
			base.enabled = false;
			this._soundFX.PlaySFX(GlobalData.Instance.ItemPickupSound);
			// Only the upgrade, rune, bag and god-eye branches set a text ID, so only they open a
			// prompt.
			if (textID != string.Empty)
			{
				RNRGameManager.OpenDialogPrompt(string.Empty, textID, null, string.Empty);
			}
			RNRAchievementHandler.CheckHoarderAchievement();
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void SetItemType(string aItemName)
	{
		this._itemName = aItemName;
		INVConsumable iNVConsumable = GlobalData.GetItem(this._itemName) as INVConsumable;
		// Item Bag and Hourglass icons come from the GUI atlas, and every other name uses the drop
		// atlas.
		exAtlas exAtlas = (!(aItemName == "Item Bag") && !(aItemName == "Hourglass")) ? GlobalData.Instance.DropAtlas : GlobalData.Instance.GUIAtlas;
		string aItemName2 = string.Empty;
		if (this._itemName == "Key")
		{
			// Key is tested before the consumable check, so it always gets the key icon and never
			// sets _item.
			aItemName2 = "PICKUP_Key";
		}
		else if (iNVConsumable != null)
		{
			aItemName2 = iNVConsumable.DropIcon;
			// Storing the consumable sends Update down the inventory branch instead of the name
			// checks.
			this._item = iNVConsumable;
		}
		else if (aItemName == "Large Health Pickup")
		{
			aItemName2 = "PICKUP_BloodVial";
		}
		else if (aItemName == "Small Health Pickup")
		{
			aItemName2 = "PICKUP_BloodDropplet";
		}
		else if (aItemName == "Large Mana Pickup")
		{
			aItemName2 = "PICKUP_ManaVial";
		}
		else if (aItemName == "Large Soul")
		{
			aItemName2 = "PICKUP_SoulPickup_Large";
		}
		else if (aItemName == "Small Mana Pickup")
		{
			aItemName2 = "PICKUP_ManaDropplet";
		}
		else if (aItemName == "Potion Upgrade 1")
		{
			aItemName2 = "PICKUP_PotionUpgrade1";
		}
		else if (aItemName == "Potion Upgrade 2")
		{
			aItemName2 = "PICKUP_PotionUpgrade2";
		}
		else if (aItemName == "Rune of Power")
		{
			aItemName2 = "PICKUP_Tatoo";
		}
		else if (aItemName == "Item Bag")
		{
			aItemName2 = "INV_Bag";
		}
		else if (aItemName == "God Eye")
		{
			aItemName2 = "PICKUP_GodEye";
		}
		// A name that matches no branch reaches this point with an empty icon name.
		this._sprite.SetSprite(exAtlas, exAtlas.GetIndexByName(aItemName2), false);
		this._sprite.Commit();
		if (this.DropSquashAnim != string.Empty)
		{
			// SendMessage reaches every component on this GameObject that has a PlaySquashStretch
			// method.
			base.SendMessage("PlaySquashStretch", this.DropSquashAnim);
		}
	}

	private INVBloodOfTheInnocent GetPotionBottleIfNone()
	{
		INVBloodOfTheInnocent iNVBloodOfTheInnocent = (INVBloodOfTheInnocent)GlobalData.Player.Inventory.GetItem("Blood of the Innocent");
		if (iNVBloodOfTheInnocent == null)
		{
			// Adds one bottle and uses the value AddItem returns as the new item.
			iNVBloodOfTheInnocent = (INVBloodOfTheInnocent)GlobalData.Player.Inventory.AddItem("Blood of the Innocent", 1);
		}
		return iNVBloodOfTheInnocent;
	}
}
