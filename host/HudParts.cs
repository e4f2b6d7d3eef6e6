// The HUD parts under the UI manager's HUD: the vital bar, the inventory HUD with its ten hotkey
// buttons, the status icons, the boss bar, the minimap and the escape arrows; and the GUI cursor on
// the UI manager's object.
using UnityEngine;

/// <summary>
/// Builds every HUD part from Create. Each helper returns the script it set up so that Create can
/// store it on the UI manager. Every child object is made through Build.Add or Build.Obj under the
/// parent it is given.
/// </summary>
public static class HudParts
{
	/// <summary>
	/// These two names serve both as the element names in the HUD button atlas and as the inventory
	/// UI's standalone slot sprites, so a sprite lookup by either field finds its element.
	/// </summary>
	private const string SlotAButtonSprite = "BTN_Mouse_Left";
	private const string SlotBButtonSprite = "BTN_Mouse_Right";

	/// <summary>
	/// Every part is parented under aUIManager.HUD, so HUD must already be set, as Hud.Create does
	/// just before calling this. The cursor reads aUIManager.Camera, which HostGame assigns before
	/// Hud.Create runs.
	/// </summary>
	public static void Create(RNRUIManager aUIManager)
	{
		GameObject hud = aUIManager.HUD;
		aUIManager.VitalBar = VitalBar(hud);
		aUIManager.InventoryUI = InventoryUI(hud);
		aUIManager.StatusEffectsUI = StatusEffectsUI(hud);
		aUIManager.BossHealthBar = Build.Add<RNRBossHealthBar>("BossHealthBar", hud);
		aUIManager.BossHealthBar.BarFill = Build.Add<exSprite>("Fill", aUIManager.BossHealthBar.gameObject);
		aUIManager.BossHealthBar.BarBackground = Build.Add<exSprite>("Background", aUIManager.BossHealthBar.gameObject);
		aUIManager.Minimap = Minimap(hud);
		aUIManager.EscapeUI = Build.Add<RNRPlayerEscapeUI>("EscapeUI", hud);
		aUIManager.EscapeUI.LeftArrow = Build.Add<exSprite>("LeftArrow", aUIManager.EscapeUI.gameObject).transform;
		aUIManager.EscapeUI.RightArrow = Build.Add<exSprite>("RightArrow", aUIManager.EscapeUI.gameObject).transform;

		// The cursor goes on the UI manager's own object rather than under HUD, and its sprite is
		// wrapped in an RNRSpriteFader.
		RNRGUICursor cursor = aUIManager.gameObject.AddComponent<RNRGUICursor>();
		cursor.UICamera = aUIManager.Camera;
		cursor.Cursor = Build.Add<exSprite>("Cursor", aUIManager.gameObject).gameObject.AddComponent<RNRSpriteFader>();
	}

	/// <summary>
	/// Fills each field of the vital bar with a new child of the bar: a bordered overlay, a
	/// background sprite, a clipping fill each for health and mana, and a flash each for health and
	/// mana.
	/// </summary>
	private static RNRPlayerVitalBar VitalBar(GameObject aHud)
	{
		RNRPlayerVitalBar bar = Build.Add<RNRPlayerVitalBar>("VitalBar", aHud);
		GameObject obj = bar.gameObject;
		bar.Overlay = Build.Add<exSpriteBorder>("Overlay", obj);
		bar.Background = Build.Add<exSprite>("Background", obj);
		bar.Background.height = 100f;
		bar.HealthFill = Build.Add<exClipping>("HealthFill", obj);
		bar.ManaFill = Build.Add<exClipping>("ManaFill", obj);
		bar.BarEffects = obj.AddComponent<RNRSpriteEffects>();
		bar.HealthFlash = Flash("HealthFlash", obj);
		bar.ManaFlash = Flash("ManaFlash", obj);
		return bar;
	}

	private static RNRVitalBarFlash Flash(string aName, GameObject aParent)
	{
		// The flash brings the RNRSpriteFader it fades through.
		return Build.Add<exSprite>(aName, aParent).gameObject.AddComponent<RNRVitalBarFlash>();
	}

	/// <summary>
	/// Fills the inventory UI's icon, label and button fields with children of its object. The
	/// hotkey buttons go under the Hotbar child, so Hotbar has to be created before the loop below.
	/// </summary>
	private static RNRInventoryUI InventoryUI(GameObject aHud)
	{
		RNRInventoryUI ui = Build.Add<RNRInventoryUI>("InventoryUI", aHud);
		GameObject obj = ui.gameObject;
		ui.SlotAIcon = Build.Add<exSprite>("SlotAIcon", obj);
		ui.SlotBIcon = Build.Add<exSprite>("SlotBIcon", obj);
		ui.Hotbar = Build.Obj("Hotbar", obj).transform;
		ui.SoulsIcon = Build.Add<exSprite>("SoulsIcon", obj).transform;
		ui.KeyIcon = Build.Add<exSprite>("KeyIcon", obj).transform;
		ui.SOTIIcon = Build.Add<exSprite>("SOTIIcon", obj).transform;
		ui.SoulsLabel = Build.Label("SoulsLabel", obj);
		// The label flashes (a FlashHit message) when the counting souls reach the inventory's count.
		ui.SoulsLabel.gameObject.AddComponent<RNRSpriteEffects>();
		ui.KeysLabel = Build.Label("KeysLabel", obj);
		ui.SOTILabel = Build.Label("SOTILabel", obj);
		ui.SoulsGainedLabel = Build.Label("SoulsGainedLabel", obj);
		ui.SoulsGainedLabel.gameObject.AddComponent<RNRSpriteFader>();

		// The button icons use their own atlas: the HUD is built before GlobalData's atlases.
		exAtlas buttons = new exAtlas { name = "HUDButtons", elements = new[] {
			new exAtlas.Element { name = SlotAButtonSprite, width = 32f, height = 32f },
			new exAtlas.Element { name = SlotBButtonSprite, width = 32f, height = 32f } } };
		// Both slot button icons share the one atlas object built above.
		ui.SlotAButtonIcon = Build.Add<exSprite>("SlotAButtonIcon", obj);
		ui.SlotAButtonIcon.atlas = buttons;
		ui.SlotBButtonIcon = Build.Add<exSprite>("SlotBButtonIcon", obj);
		ui.SlotBButtonIcon.atlas = buttons;
		ui.StandaloneSlotASprite = SlotAButtonSprite;
		ui.StandaloneSlotBSprite = SlotBButtonSprite;

		ui.HotkeyIndicator = Build.Add<exSprite>("HotkeyIndicator", obj).gameObject;
		// The number of buttons comes from the length of the HotKeyButtons array that
		// RNRInventoryUI already holds. For example, i = 3 gives a button named "Hotkey 4" with
		// Index 3 at local x = 120, spaced 40 apart along the hotbar. Each button also gets a
		// BoxCollider.
		for (int i = 0; i < ui.HotKeyButtons.Length; i++)
		{
			RNRHotkeyButton button = Build.Add<RNRHotkeyButton>("Hotkey " + (i + 1), ui.Hotbar.gameObject);
			button.transform.localPosition = new Vector3(40f * i, 0f, 0f);
			button.gameObject.AddComponent<BoxCollider>();
			button.Index = i;
			button.Icon = Build.Add<exSprite>("Icon", button.gameObject);
			button.CountLabel = Build.Label("Count", button.gameObject);
			ui.HotKeyButtons[i] = button;
		}
		return ui;
	}

	/// <summary>
	/// The status list is parented to the UI's own transform. The icon is built as a separate
	/// prefab rather than as a HUD child, and its squash-and-stretch target is that prefab's Icon
	/// sprite.
	/// </summary>
	private static RNRStatusEffectsUI StatusEffectsUI(GameObject aHud)
	{
		RNRStatusEffectsUI ui = Build.Add<RNRStatusEffectsUI>("StatusEffects", aHud);
		ui.ListParent = ui.transform;
		GameObject icon = EngineHost.CreatePrefab("StatusIcon");
		icon.AddComponent<RNRSquashStretchAnimator>().SquashStretchParent = Build.Add<exSprite>("Icon", icon).transform;
		ui.IconPrefab = icon;
		return ui;
	}

	private static RNRMinimapUI Minimap(GameObject aHud)
	{
		RNRMinimapUI minimap = Build.Add<RNRMinimapUI>("Minimap", aHud);
		// The array length fixes the room count: sixteen sprites named "Room 0" to "Room 15", all
		// children of the minimap.
		minimap.Sprites = new exSprite[16];
		for (int i = 0; i < minimap.Sprites.Length; i++)
			minimap.Sprites[i] = Build.Add<exSprite>("Room " + i, minimap.gameObject);
		minimap.PlayerSprite = Build.Add<exSprite>("PlayerIcon", minimap.gameObject);
		return minimap;
	}
}
