// The in-game panel prefabs: pause, inventory, world map, shop, upgrades, donations, conversations.
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the in-game menu panels as prefabs, all from Create, and stores each one in its
/// GlobalData slot. Create must run first: it makes the shared blank atlas that Sprite gives every
/// panel sprite, and it registers a portrait atlas with GlobalData. Each panel builder starts from
/// Build.Panel with the name of its first selected item. It then lays out RNRMenuItems and links
/// their up/down/left/right neighbours through Grid, Build.Row and Build.Column. Last, it fills the
/// panel script's fields with labels, sprites, sliders and text IDs. The static tables name the
/// items of the inventory, shop and upgrade grids.
/// </summary>
public static class GameMenus
{
	/// <summary>
	/// The portrait images conversations show; GlobalData.GetAtlasWithImage finds them in the
	/// Portraits atlas.
	/// </summary>
	private static readonly string[] Portraits = { "PORTRAIT_Rack_Idle", "PORTRAIT_Merchant", "PORTRAIT_Wizard", "PORTRAIT_Villager" };

	/// <summary>
	/// The characters the conversation panel knows (their text colours and portrait offsets).
	/// </summary>
	private static readonly string[] Characters = { "Rack", "Merchant", "Wizard", "Villager" };

	/// <summary>
	/// Seven rows of five, five, five, five, five, four and six items for Grid. Inventory gives
	/// every row but the last an INVSlot named by its item, and reads the last row, the trinkets,
	/// by position.
	/// </summary>
	private static readonly string[][] InventoryRows =
	{
		new[] { "Fireball", "Black Blade", "Lightning", "Ice Shot", "Shield" },
		new[] { "Blood of the Innocent", "Essence of Fire", "Essence of Ice", "Essence of Light", "Essence of Shadow" },
		new[] { "Faerie Wing", "Heart of the Innocent", "Phoenix Feather", "Rabbit Foot", "Spinal Cord" },
		new[] { "Bit of Chaos", "Bomb", "Demon Horn", "Jar of Eyeballs", "Pile of Gunk" },
		new[] { "Robot Parts", "Rotten Toe", "Hourglass", "Vortex Bomb", "Wisp Dust" },
		new[] { "Meteor", "Inferno", "Black Curse", "Chaos Ritual" },
		new[] { "Amulet", "Item Bag", "Dead Finger", "God Eye", "Tattoo", "Vampiric Ring" },
	};

	/// <summary>
	/// Four rows of five, numbered 0 to 19 in reading order as the slots' Index, so UNIQUE is slot
	/// 19.
	/// </summary>
	private static readonly string[][] ShopRows =
	{
		new[] { "Bit of Chaos", "Bomb", "Jar of Eyeballs", "Pile of Gunk", "Robot Parts" },
		new[] { "Rotten Toe", "Vortex Bomb", "Blood of the Innocent", "Essence of Fire", "Essence of Ice" },
		new[] { "Faerie Wing", "Heart of the Innocent", "Phoenix Feather", "Rabbit Foot", "Spinal Cord" },
		new[] { "Wisp Dust", "Hourglass", "Essence of Shadow", "Essence of Light", "UNIQUE" },
	};

	// Upgrade slot rows: menu item prefix, ability item name, text ID part.
	private static readonly string[][] Upgrades =
	{
		new[] { "Fireball", "Fireball", "FIREBALL" },
		new[] { "Blade", "Black Blade", "BLADE" },
		new[] { "Ice", "Ice Shot", "ICE" },
		new[] { "Lightning", "Lightning", "LIGHTNING" },
		new[] { "Shield", "Shield", "SHIELD" },
	};

	// The blank atlas of the panels' own sprites (frames, tabs, icons set by image name).
	private static exAtlas _atlas;

	public static void Create(GlobalData aGlobalData)
	{
		// A fresh atlas on each call. Every panel built below shares it through Sprite, so it has
		// to be set before the builders run.
		_atlas = new exAtlas();
		exAtlas portraits = new exAtlas();
		portraits.elements = Portraits.Select(p => new exAtlas.Element { name = p }).ToArray();
		aGlobalData.Atlases.Add(portraits);

		// Each builder returns its panel's root object, which the matching GlobalData field then
		// holds.
		aGlobalData.PauseMenuPanel = PauseMenu();
		aGlobalData.InventoryPanel = Inventory();
		aGlobalData.WorldMapPanel = WorldMap();
		aGlobalData.ShopPanel = Shop();
		aGlobalData.TransactionPanel = Transaction();
		aGlobalData.UpgradePanel = UpgradeShop();
		aGlobalData.UpgradeTransactionPanel = UpgradeTransaction();
		aGlobalData.DonationPanel = Donation();
		aGlobalData.ConversationPanel = Conversation();
	}

	private static exSprite Sprite(string aName, GameObject aParent)
	{
		exSprite sprite = Build.Add<exSprite>(aName, aParent);
		// Every panel sprite points at _atlas, which stays null until Create has set it.
		sprite.atlas = _atlas;
		return sprite;
	}

	/// <summary>
	/// A sprite that fades through RNRSpriteFader (SetAlpha, FadeSpriteIn, FadeSpriteOut).
	/// </summary>
	private static RNRSpriteFader Fader(string aName, GameObject aParent)
	{
		// The fader sits on the sprite's own object, so callers reach the sprite back through
		// GetComponent<exSprite>, as Portrait does.
		return Sprite(aName, aParent).gameObject.AddComponent<RNRSpriteFader>();
	}

	/// <summary>
	/// Items in rows, aSpacing apart: left/right within a row and up/down between rows (to the
	/// nearest column), both wrapping around.
	/// </summary>
	private static RNRMenuItem[][] Grid(GameObject aParent, string[][] aRows, float aSpacing)
	{
		// Each row must hold at least one item, because the clamp in the second pass indexes
		// up.Length - 1 and down.Length - 1.
		RNRMenuItem[][] items = new RNRMenuItem[aRows.Length][];
		for (int r = 0; r < aRows.Length; r++)
		{
			items[r] = new RNRMenuItem[aRows[r].Length];
			for (int c = 0; c < aRows[r].Length; c++)
			{
				items[r][c] = Build.Item(aRows[r][c], aParent);
				// Positions are column times spacing across and row times spacing down: with 60,
				// row 2, column 3 sits at (180, -120).
				items[r][c].transform.localPosition = new Vector3(c * aSpacing, -r * aSpacing, 0f);
			}
			// Build.Row sets only the left/right links, wrapping within the row; the up/down links
			// come from the second pass.
			Build.Row(items[r]);
		}
		for (int r = 0; r < items.Length; r++)
		{
			// Row 0's up wraps to the last row, and the last row's down wraps to row 0. With a
			// single row, both are the row itself.
			RNRMenuItem[] up = items[(r + items.Length - 1) % items.Length];
			RNRMenuItem[] down = items[(r + 1) % items.Length];
			for (int c = 0; c < items[r].Length; c++)
			{
				// A shorter neighbour row clamps the column to its last item. In InventoryRows,
				// Wisp Dust (row 4, column 4) goes down to Chaos Ritual (row 5, column 3), and
				// Vampiric Ring (row 6, column 5) goes down to Shield (row 0, column 4).
				items[r][c].SelectUpItem = up[Mathf.Min(c, up.Length - 1)];
				items[r][c].SelectDownItem = down[Mathf.Min(c, down.Length - 1)];
			}
		}
		return items;
	}

	private static GameObject PauseMenu()
	{
		// Resume, the first item selected, is also the first name passed to Menus.Column.
		RNRPauseMenuPanel panel = Build.Panel<RNRPauseMenuPanel>("PauseMenu", "Resume");
		Menus.Column(panel, "Resume", "Settings", "Quit Menu", "Quit Desktop");
		return panel.gameObject;
	}

	/// <summary>
	/// Item slots (abilities, shield, consumables, spells) with their icons and counts, the
	/// trinkets, and the two toggles to the world map at the sides.
	/// </summary>
	private static GameObject Inventory()
	{
		RNRInventoryPanel panel = Build.Panel<RNRInventoryPanel>("Inventory", "Fireball");
		GameObject root = panel.gameObject;
		GameObject slots = Build.Obj("Slots", root);
		// Slots are 60 apart, and the first selected item, Fireball, is rows[0][0].
		RNRMenuItem[][] rows = Grid(slots, InventoryRows, 60f);
		RNRMenuItem toggleLeft = Build.Item("Toggle Left", root);
		RNRMenuItem toggleRight = Build.Item("Toggle Right", root);
		toggleLeft.transform.localPosition = new Vector3(-100f, -180f, 0f);
		toggleRight.transform.localPosition = new Vector3(400f, -180f, 0f);
		// From a toggle the player steps into the top row: right from Toggle Left reaches its
		// first item, and left from Toggle Right reaches its last.
		toggleLeft.SelectRightItem = rows[0][0];
		toggleRight.SelectLeftItem = rows[0][rows[0].Length - 1];
		for (int r = 0; r < rows.Length; r++)
		{
			// These replace Build.Row's wrap at the row ends, so moving left off column 0 or right
			// off the last column reaches a toggle in every row.
			rows[r][0].SelectLeftItem = toggleLeft;
			rows[r][rows[r].Length - 1].SelectRightItem = toggleRight;
			foreach (RNRMenuItem item in rows[r])
			{
				exSprite icon = Sprite("Icon", item.gameObject);
				// The last row, the trinkets, gets only its icon: no INVSlot, background or count.
				if (r == rows.Length - 1)
					continue;
				INVSlot slot = item.gameObject.AddComponent<INVSlot>();
				slot.ItemName = item.Name;
				slot.Icon = icon;
				slot.Background = Sprite("Background", item.gameObject);
				// Row 0 (the abilities and shield) has no count label; rows 1 to 5 do.
				if (r > 0)
					slot.CountLabel = Build.Label("Count", item.gameObject);
			}
		}
		RNRMenuItem[] trinkets = rows[rows.Length - 1];
		// The trinket order in InventoryRows fixes these fields, from index 0 for Amulet through
		// index 5 for Vampiric Ring.
		panel.Amulet = trinkets[0].GetComponentInChildren<exSprite>();
		panel.ItemBag = trinkets[1].GetComponentInChildren<exSprite>();
		panel.DeadFinger = trinkets[2].GetComponentInChildren<exSprite>();
		panel.GodEye = trinkets[3].GetComponentInChildren<exSprite>();
		panel.Tattoo = trinkets[4].GetComponentInChildren<exSprite>();
		panel.VampiricRing = trinkets[5].GetComponentInChildren<exSprite>();
		panel.SelectionIndicator = Build.Obj("SelectionIndicator", root).transform;
		panel.HighlightIcon = Sprite("HighlightIcon", root);
		panel.HighlightLabel = Menus.TextLayout("HighlightLabel", root);
		panel.NoItemTooltipID = "INVENTORY_NO_ITEM";
		panel.GreenAmuletTooltipID = "UPGRADE_GREENAMULET_TOOLTIP";
		panel.RedAmuletTooltipID = "CORRUPT_AMULET_GAINED";
		panel.NullAmuletTooltipID = "AMULET_QUEST_PROMPT";
		panel.ItemBagTooltipID = "ITEM_BAG";
		panel.DeadFingerTooltipID = "UPGRADE_DEADFINGER_TOOLTIP";
		panel.GodEyeTooltipID = "GOD_EYE";
		panel.TatooTooltipID = "TATOO_TEXTID";
		panel.VampiricRingTooltipID = "UPGRADE_VAMPIRICRING_TOOLTIP";
		return root;
	}

	/// <summary>
	/// The world map (its corrupt sections and tower), the two toggles back to the inventory and
	/// below them a merchant teleport per zone.
	/// </summary>
	private static GameObject WorldMap()
	{
		// Toggle Right, the first item selected, becomes column[0] below.
		RNRWorldMapPanel panel = Build.Panel<RNRWorldMapPanel>("WorldMap", "Toggle Right");
		panel.TeleportConfirmID = "CONFIRM_TELEPORT";
		GameObject root = panel.gameObject;
		RNRWorldMap map = Build.Add<RNRWorldMap>("Map", root);
		Sprite("Background", map.gameObject);
		map.Tower = Sprite("Tower", map.gameObject).gameObject;
		// Both arrays hold one entry at index 0: the first zone's name and the sprite of its
		// corrupt section.
		map.CorruptSectionNames = new[] { HostGame.FirstZone };
		map.CorruptSections = new[] { Sprite(HostGame.FirstZone + "_Corrupt", map.gameObject).gameObject };
		// One slot for Toggle Right plus one per zone, and zone item i sits at y -40 * i. With
		// three zones, column has four items and the second zone sits at -80.
		RNRMenuItem[] column = new RNRMenuItem[HostGame.ZoneNames.Length + 1];
		column[0] = Build.Item("Toggle Right", root);
		// A row of two wraps onto itself, so each toggle is the other's left and right neighbour;
		// Toggle Left gets no up/down links.
		Build.Row(Build.Item("Toggle Left", root), column[0]);
		for (int i = 1; i < column.Length; i++)
		{
			column[i] = Build.Item(HostGame.ZoneNames[i - 1], root, "", -40f * i);
			// Each teleport's LevelName is the zone name the item was built with.
			column[i].gameObject.AddComponent<RNRWorldMapMerchantTeleport>().LevelName = column[i].Name;
		}
		// Wrapping puts the last zone above Toggle Right and Toggle Right below the last zone.
		Build.Column(column);
		return root;
	}

	/// <summary>
	/// Buy and sell tabs, a slot per item a merchant may stock (and its unique upgrade), the
	/// selected item's text box and the soul count.
	/// </summary>
	private static GameObject Shop()
	{
		RNRShopPanel panel = Build.Panel<RNRShopPanel>("Shop", ShopRows[0][0]);
		GameObject root = panel.gameObject;
		RNRMenuItem buy = Build.Item("Buy", root);
		RNRMenuItem sell = Build.Item("Sell", root);
		// Sell sits 120 to the right of Buy, and the row of two makes each the other's left and
		// right neighbour.
		sell.transform.localPosition = new Vector3(120f, 0f, 0f);
		Build.Row(buy, sell);
		panel.BuyTab = buy.transform;
		panel.SellTab = sell.transform;
		Sprite("Tab", buy.gameObject);
		Sprite("Tab", sell.gameObject);
		panel.BuyTabHeader = buy.SpriteFont;
		panel.SellTabHeader = sell.SpriteFont;
		panel.SelectedTab = "MENU_TabSelected";
		panel.UnSelectedTab = "MENU_TabUnSelected";

		GameObject slots = Build.Obj("Slots", root);
		// The grid starts 60 units below the tabs.
		slots.transform.localPosition = new Vector3(0f, -60f, 0f);
		RNRMenuItem[][] rows = Grid(slots, ShopRows, 60f);
		RNRMenuItem back = Build.Item("Back", root, "MENU_BACK", -320f);
		// The index counts across rows, so Index follows reading order from 0 to 19.
		int index = 0;
		foreach (RNRMenuItem[] row in rows)
		{
			foreach (RNRMenuItem item in row)
			{
				RNRShopSlot slot = item.gameObject.AddComponent<RNRShopSlot>();
				slot.ItemName = item.Name;
				slot.Index = index++;
				slot.Icon = Sprite("Icon", item.gameObject);
				slot.CountLabel = Build.Label("Count", item.gameObject);
				Sprite("Check", item.gameObject);
			}
		}
		// These replace Grid's vertical wrap at the top and bottom: up from the top row goes to
		// Buy, and down from the bottom row goes to Back.
		foreach (RNRMenuItem item in rows[0])
			item.SelectUpItem = buy;
		foreach (RNRMenuItem item in rows[rows.Length - 1])
			item.SelectDownItem = back;
		// Both tabs go down to the first slot, and Back goes up to the first slot of the bottom
		// row. Back gets no left/right links.
		buy.SelectDownItem = sell.SelectDownItem = rows[0][0];
		back.SelectUpItem = rows[rows.Length - 1][0];

		panel.SelectionIndicator = Build.Obj("SelectionIndicator", root).transform;
		panel.TextBoxObjects = Build.Obj("TextBox", root);
		GameObject textBox = panel.TextBoxObjects;
		panel.NameFont = Build.Label("Name", textBox);
		panel.TooltipLabel = Menus.TextLayout("Tooltip", textBox);
		panel.YouOwnHeader = Build.Label("YouOwnHeader", textBox);
		panel.YouOwnFont = Build.Label("YouOwn", textBox);
		panel.ValueHeader = Build.Label("ValueHeader", textBox);
		panel.CostFont = Build.Label("Cost", textBox);
		panel.SoulsHeader = Build.Label("SoulsHeader", root);
		panel.SoulFont = Build.Label("Souls", root);
		panel.BuyTextID = "MENU_BUY";
		panel.SellTextID = "MENU_SELL";
		panel.SoulsTextID = "MENU_SOULS";
		panel.CostTextID = "MENU_COST";
		panel.YouOwnTextID = "MENU_YOU_OWN";
		panel.ValueTextID = "MENU_VALUE";
		return root;
	}

	/// <summary>
	/// The amount slider of a purchase or sale, its total, and Confirm and Cancel.
	/// </summary>
	private static GameObject Transaction()
	{
		RNRTransactionPanel panel = Build.Panel<RNRTransactionPanel>("Transaction", "Slider");
		GameObject root = panel.gameObject;
		RNRMenuItem slider = Build.Item("Slider", root);
		// The panel tints the slider's highlight through its material.
		slider.SelectedHighlight.AddComponent<MeshRenderer>();
		panel.Slider = slider.gameObject.AddComponent<RNRUISlider>();
		panel.Slider.Handle = Sprite("Handle", slider.gameObject).transform;
		panel.AmountLabel = Build.Label("Amount", slider.gameObject);
		// Slider, Confirm at -40 and Cancel at -80 wrap as a column, so down from Cancel returns
		// to the slider.
		Build.Column(slider, Build.Item("Confirm", root, "MENU_OK", -40f), Build.Item("Cancel", root, "MENU_BACK", -80f));
		panel.Pointer = Build.Obj("Pointer", root).transform;
		panel.SelectAmountHeader = Build.Label("SelectAmountHeader", root);
		panel.SelectAmountTextID = "MENU_SELECT_AMOUNT";
		panel.TotalCostLabel = Build.Label("TotalCost", root);
		panel.PlayerSoulsLabel = Build.Label("PlayerSouls", root);
		return root;
	}

	/// <summary>
	/// A primary and a secondary upgrade slot for each ability and the shield, their abilities'
	/// icons, the player's souls and souls of the innocent, and the selected upgrade's costs.
	/// </summary>
	private static GameObject UpgradeShop()
	{
		RNRUpgradeShopPanel panel = Build.Panel<RNRUpgradeShopPanel>("Upgrade", "Fireball Primary");
		GameObject root = panel.gameObject;
		// Five rows of "<prefix> Primary" and "<prefix> Secondary", then a last row holding only
		// Back: six rows in all.
		string[][] names = Upgrades.Select(u => new[] { u[0] + " Primary", u[0] + " Secondary" })
			.Concat(new[] { new[] { "Back" } }).ToArray();
		GameObject slots = Build.Obj("Slots", root);
		// Because Back's row has one item, down from either slot of the Shield row reaches Back.
		// Back's up is Shield Primary, and up from the Fireball row wraps to Back.
		RNRMenuItem[][] rows = Grid(slots, names, 60f);
		// Grid builds its items with no text ID, so Back gets MENU_BACK here.
		rows[rows.Length - 1][0].TextID = "MENU_BACK";
		exSprite[] abilityIcons = new exSprite[Upgrades.Length];
		// Only the five upgrade rows get slots and ability icons; the Back row is skipped.
		for (int r = 0; r < Upgrades.Length; r++)
		{
			abilityIcons[r] = Sprite(Upgrades[r][0] + "Icon", root);
			abilityIcons[r].gameObject.AddComponent<RNRSpriteEffects>();
			for (int c = 0; c < 2; c++)
			{
				GameObject obj = rows[r][c].gameObject;
				RNRUpgradeShopSlot slot = obj.AddComponent<RNRUpgradeShopSlot>();
				// For Blade's secondary slot this gives BLADE_SECONDARY, so UpgradeNameID becomes
				// UPGRADE_BLADE_SECONDARY and the tooltip ID becomes PURCHASE_BLADE_SECONDARY.
				string textID = Upgrades[r][2] + (c == 0 ? "_PRIMARY" : "_SECONDARY");
				slot.ItemName = Upgrades[r][1];
				slot.IsPrimaryUpgrade = c == 0;
				slot.UpgradeNameID = "UPGRADE_" + textID;
				slot.UpgradTooltipID = "PURCHASE_" + textID;
				// Every upgrade costs 1 SOTI, plus 500 souls for a primary or 1000 for a
				// secondary.
				slot.SOTICost = 1;
				slot.SoulCost = c == 0 ? 500 : 1000;
				slot.Background = Sprite("Background", obj);
				slot.UpgradeIcon = Sprite("UpgradeIcon", obj);
				slot.Highlight = Fader("Highlight", obj);
				slot.PurchasedCheck = Fader("Check", obj);
			}
		}
		// The icons follow Upgrades' order: 0 Fireball, 1 Blade, 2 Ice, 3 Lightning, 4 Shield.
		panel.FireballIcon = abilityIcons[0];
		panel.BladeIcon = abilityIcons[1];
		panel.IceIcon = abilityIcons[2];
		panel.LightningIcon = abilityIcons[3];
		panel.ShieldIcon = abilityIcons[4];
		panel.SelectionPointer = Build.Obj("SelectionPointer", root).transform;

		panel.UpgradeTabHeader = Build.Label("UpgradeTabHeader", root);
		panel.SoulsHeader = Build.Label("SoulsHeader", root);
		panel.CostHeader = Build.Label("CostHeader", root);
		panel.UpgradeTextID = "MENU_UPGRADE";
		panel.SoulsTextID = "MENU_SOULS";
		panel.CostTextID = "MENU_COST";
		panel.UpgradeLabel = Build.Label("UpgradeLabel", root);
		panel.PlayerSoulsLabel = Build.Label("PlayerSoulsLabel", root);
		panel.PlayerSOTI = Build.Label("PlayerSOTI", root);
		panel.PlayerSouls = Build.Label("PlayerSouls", root);
		panel.InfoParent = Build.Obj("Info", root);
		GameObject info = panel.InfoParent;
		panel.UpgradeName = Build.Label("UpgradeName", info);
		panel.UpgradeTooltip = Menus.TextLayout("UpgradeTooltip", info);
		panel.CostSoulsLabel = Build.Label("CostSoulsLabel", info);
		panel.CostSOTI = Build.Label("CostSOTI", info);
		panel.CostSouls = Build.Label("CostSouls", info);
		panel.SOTIIcon = Sprite("SOTIIcon", info);
		panel.NoItemTooltipID = "INVENTORY_NO_ITEM";
		return root;
	}

	private static GameObject UpgradeTransaction()
	{
		RNRUpgradeTransactionPanel panel = Build.Panel<RNRUpgradeTransactionPanel>("UpgradeTransaction", "Confirm");
		GameObject root = panel.gameObject;
		// Both items start at y -80; Cancel then moves 120 to the right, and the row of two links
		// them both ways.
		RNRMenuItem confirm = Build.Item("Confirm", root, "MENU_OK", -80f);
		RNRMenuItem cancel = Build.Item("Cancel", root, "MENU_BACK", -80f);
		cancel.transform.localPosition = new Vector3(120f, -80f, 0f);
		Build.Row(confirm, cancel);
		panel.ConfirmMessage = Menus.TextLayout("ConfirmMessage", root);
		panel.CostLabel = Build.Label("CostLabel", root);
		panel.SOTI = Build.Label("SOTI", root);
		panel.Souls = Build.Label("Souls", root);
		panel.SOTIIcon = Sprite("SOTIIcon", root);
		return root;
	}

	/// <summary>
	/// A prompt, the amount slider (moved with the movement keys) and Confirm and Cancel.
	/// </summary>
	private static GameObject Donation()
	{
		RNRDonationPanel panel = Build.Panel<RNRDonationPanel>("Donation", "Slider");
		GameObject root = panel.gameObject;
		panel.PromptText = Menus.TextLayout("Prompt", root);
		RNRMenuItem slider = Build.Item("Slider", root, string.Empty, -40f);
		panel.Slider = slider.gameObject.AddComponent<RNRUISlider>();
		panel.Slider.Handle = Sprite("Handle", slider.gameObject).transform;
		panel.AmountFont = Build.Label("Amount", slider.gameObject);
		panel.ConfirmItem = Build.Item("Confirm", root, "MENU_OK", -80f);
		panel.CancelItem = Build.Item("Cancel", root, "MENU_BACK", -120f);
		// Slider at -40, Confirm at -80 and Cancel at -120 form a wrapping column, so down from
		// Cancel returns to the slider.
		Build.Column(slider, panel.ConfirmItem, panel.CancelItem);
		return root;
	}

	/// <summary>
	/// Two portraits, the text box that reveals a section's text, the talk arrow and three option
	/// items that the panel fills in from each section.
	/// </summary>
	private static GameObject Conversation()
	{
		// No first item is named, and the three option items below get no neighbour links here.
		RNRConversationPanel panel = Build.Panel<RNRConversationPanel>("Conversation", string.Empty);
		GameObject root = panel.gameObject;
		panel.ConvoInfo = root.AddComponent<RNRConversationInfo>();
		// One character info per Characters name, in that order, holding only the name.
		panel.ConvoInfo.CharacterInfos = Characters.Select(c => new RNRCharacterInfo { Name = c }).ToArray();
		panel.TextRevealSpeed = 20f;
		panel.LeftPortrait = Portrait("LeftPortrait", root, -300f);
		panel.RightPotrait = Portrait("RightPortrait", root, 300f);
		GameObject background = Fader("DialogueBackground", root).gameObject;
		background.transform.localPosition = new Vector3(0f, -200f, 0f);
		panel.DialogueBackground = background.transform;
		panel.TextLayout = Menus.TextLayout("Text", background);
		panel.TalkArrow = Sprite("TalkArrow", background);
		panel.Pointer = Build.Obj("Pointer", root).transform;
		// One transform serves as both Pointer and SelectionPointer.
		panel.SelectionPointer = panel.Pointer;
		panel.CharRevealSource = Build.Add<AudioSource>("CharReveal", root);
		GameObject options = Build.Obj("Options", background);
		panel.Option1 = Build.Item("Option1", options);
		panel.Option2 = Build.Item("Option2", options);
		panel.Option3 = Build.Item("Option3", options);
		return root;
	}

	private static RNRConversationPortrait Portrait(string aName, GameObject aParent, float aX)
	{
		RNRConversationPortrait portrait = Build.Add<RNRConversationPortrait>(aName, aParent);
		// The two portraits sit at the x the caller passes, -300 and 300, on either side of the
		// panel's centre.
		portrait.transform.localPosition = new Vector3(aX, 0f, 0f);
		// Each portrait has two fading sprites; GetComponent reaches the exSprite that Fader put
		// on the same object.
		portrait.Portrait1 = Fader("Portrait1", portrait.gameObject).GetComponent<exSprite>();
		portrait.Portrait2 = Fader("Portrait2", portrait.gameObject).GetComponent<exSprite>();
		return portrait;
	}
}
