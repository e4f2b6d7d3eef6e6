// Builds game objects in code the way Unity builds them from scene and prefab assets. Art and sound
// are blank placeholders: nothing is drawn or heard.
using UnityEngine;

public static class Build
{
	// The physics layers of the player, the enemies and the walls (doors and light blocks), which
	// the scripts' layer masks name.
	public const int PlayerLayer = 8, EnemyLayer = 9, WallLayer = 10;
	public const int PlayerMask = 1 << PlayerLayer, EnemyMask = 1 << EnemyLayer, WallMask = 1 << WallLayer;

	/// <summary>
	/// A new object under aParent (a prefab's child is a prefab too).
	/// </summary>
	public static GameObject Obj(string aName, GameObject aParent = null)
	{
		GameObject obj = new GameObject(aName);
		if (aParent != null)
			obj.transform.parent = aParent.transform;
		return obj;
	}

	public static T Add<T>(string aName, GameObject aParent) where T : Component
	{
		return Obj(aName, aParent).AddComponent<T>();
	}

	public static AudioClip Sound(string aName)
	{
		return new AudioClip { name = aName };
	}

	public static exSpriteFont Label(string aName, GameObject aParent, string aText = "")
	{
		exSpriteFont label = Add<exSpriteFont>(aName, aParent);
		label.text = aText;
		return label;
	}

	/// <summary>
	/// A menu panel prefab: the panel script, its sound player and the panel's sounds.
	/// </summary>
	public static T Panel<T>(string aName, string aFirstItem) where T : RNRMenuPanel
	{
		GameObject obj = EngineHost.CreatePrefab(aName);
		obj.AddComponent<RNRSoundFX>();
		T panel = obj.AddComponent<T>();
		panel.PanelName = aName;
		panel.FirstItemSelected = aFirstItem;
		panel.OpenSFX = Sound("Open");
		panel.CloseSFX = Sound("Close");
		panel.CancelSFX = Sound("Cancel");
		panel.SelectSFX = Sound("Select");
		panel.ConfirmSFX = Sound("Confirm");
		panel.UnableSFX = Sound("Unable");
		return panel;
	}

	/// <summary>
	/// A menu item with its label (localized by aTextID when one is given, else showing aName),
	/// highlight and hit box.
	/// </summary>
	public static RNRMenuItem Item(string aName, GameObject aParent, string aTextID = "", float aY = 0f)
	{
		GameObject obj = Obj(aName, aParent);
		obj.transform.localPosition = new Vector3(0f, aY, 0f);
		obj.AddComponent<BoxCollider>();
		RNRMenuItem item = obj.AddComponent<RNRMenuItem>();
		item.Name = aName;
		item.TextID = aTextID;
		item.SpriteFont = Label("Label", obj, aName);
		item.SelectedHighlight = Obj("Highlight", obj);
		return item;
	}

	/// <summary>
	/// Links items top to bottom as up/down neighbours, wrapping around.
	/// </summary>
	public static void Column(params RNRMenuItem[] aItems)
	{
		for (int i = 0; i < aItems.Length; i++)
		{
			aItems[i].SelectDownItem = aItems[(i + 1) % aItems.Length];
			aItems[i].SelectUpItem = aItems[(i + aItems.Length - 1) % aItems.Length];
		}
	}

	/// <summary>
	/// Links items left to right as left/right neighbours, wrapping around.
	/// </summary>
	public static void Row(params RNRMenuItem[] aItems)
	{
		for (int i = 0; i < aItems.Length; i++)
		{
			aItems[i].SelectRightItem = aItems[(i + 1) % aItems.Length];
			aItems[i].SelectLeftItem = aItems[(i + aItems.Length - 1) % aItems.Length];
		}
	}
}
