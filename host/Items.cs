// The item definitions, prefabs, atlases and sounds that GlobalData hands out. Prefabs are blank
// placeholders carrying the scripts their items and abilities read.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Create runs once for each game manager build. It fills GlobalData's prefabs and sounds first,
/// then ItemData, and builds the atlases last, because Icons reads the finished item data.
/// </summary>
public static class Items
{
	/// <summary>
	/// The Jar of Eyeballs' orbiting option, which the player's option manager spawns.
	/// </summary>
	public static GameObject OptionPrefab { get; private set; }

	/// <summary>
	/// What a Bit of Chaos makes the player's status effects spawn around them.
	/// </summary>
	public static GameObject HazardPrefab { get; private set; }

	// Icon names that the scripts look up by name, besides the items' own.
	private static readonly string[] GUIIcons = { "INV_Bag", "INV_AmuletGreen", "INV_AmuletPurple", "INV_DeadFinger", "INV_GodEye",
		"INV_Tatoo", "INV_VampiricRing", "INV_Shield_Basic", "INV_Shield_DefUp", "INV_Shield_Bounce", "INV_Shield_BothUpgrades",
		"INV_SouloftheInnocent", "INV_SouloftheInnocent_Sally", "INV_ItemSlotSelected_2", "INV_ItemSlotUnSelected_2",
		"STATUS_Smiley", "STATUS_SadFace", "STATUS_Shadow", "STATUS_Fire", "STATUS_Ice", "STATUS_Lightning", "STATUS_Buffed",
		"STATUS_Time", "STATUS_SpeedUp", "STATUS_SpeedDown", "STATUS_RottenToe", "STATUS_Paralyze", "STATUS_Froze",
		"STATUS_Sparkles", "STATUS_Skull", "STATUS_ManaDrain" };
	/// <summary>
	/// The drop atlas is made of these names plus each consumable's own drop icon, with the
	/// exception that Icons makes for the hourglass.
	/// </summary>
	private static readonly string[] DropIcons = { "PICKUP_Key", "PICKUP_BloodVial", "PICKUP_BloodDropplet", "PICKUP_ManaVial",
		"PICKUP_ManaDropplet", "PICKUP_GodEye", "PICKUP_Tatoo", "PICKUP_PotionUpgrade1", "PICKUP_PotionUpgrade2",
		"PICKUP_SoulPickup_Large", "PICKUP_SoulPickup_Medium", "PICKUP_SoulPickup_Small" };

	/// <summary>
	/// The order matters here. FireballPrefab must be set before data.Fireball reads it, and
	/// aGlobalData.ItemData must be filled before the atlas calls reflect over it.
	/// </summary>
	public static void Create(GlobalData aGlobalData)
	{
		aGlobalData.ExplosionPrefab = Explosion();
		aGlobalData.FireballPrefab = Fireball();
		aGlobalData.ShieldPrefab = Shield();
		// These two prefabs are kept in static properties on Items rather than on GlobalData, and
		// each call to Create replaces them.
		OptionPrefab = Option();
		HazardPrefab = Blank("Hazard");
		Sounds(aGlobalData);

		RNRItemData data = new RNRItemData { name = "ItemData" };
		data.Fireball = Item<INVFireball>("Fireball", "Fireball");
		data.Fireball.UsePrefab = aGlobalData.FireballPrefab;
		data.Fireball.SpawnOffset = 0.5f;
		data.Fireball.SpawnSounds = new AudioClip[] { Build.Sound("FireballSpawn") };
		data.BlackBlade = Item<INVBlackBlade>("Black Blade", "BlackBlade");
		data.BlackBlade.UsePrefab = Blade();
		// This overrides the derived tooltip "ITEM_BLACKBLADE_TOOLTIP" that Item set.
		data.BlackBlade.Tooltip = "ITEM_BLADE_TOOLTIP";
		data.IceShot = Item<INVIceShot>("Ice Shot", "IceShot");
		data.IceShot.UsePrefab = IceShot();
		data.IceShot.SpawnOffset = 0.5f;
		data.IceShot.AnimNormal = "ICE_Normal";
		data.IceShot.AnimUpgraded = "ICE_Upgraded";
		data.Lightning = Item<INVLightning>("Lightning", "Lightning");
		data.Lightning.UsePrefab = LightningArc();
		data.Lightning.SpawnerOffset = 0.4f;
		data.Lightning.ContactLayers = Build.EnemyMask;

		data.BloodOfTheInnocent = Item<INVBloodOfTheInnocent>("Blood of the Innocent", "BloodOfTheInnocent");
		data.BloodOfTheInnocent.Upgrade1Icon = "INV_BloodOfTheInnocent_Upgrade1";
		data.BloodOfTheInnocent.Upgrade2Icon = "INV_BloodOfTheInnocent_Upgrade2";
		data.BloodOfTheInnocent.MaxCountNormal = 3;
		data.BloodOfTheInnocent.MaxCountUpgraded = 5;
		data.BloodOfTheInnocent.HealValue = 5;
		// Placed replaces UsePrefab with a blank prefab named after the item's Name with the
		// spaces removed. For example, "Essence of Fire" becomes "EssenceofFire".
		data.EssenceOfFire = Placed(Item<INVEssenceOfFire>("Essence of Fire", "EssenceOfFire"));
		data.EssenceOfIce = Item<INVEssenceOfIce>("Essence of Ice", "EssenceOfIce");
		data.EssenceOfIce.ExplosionInfo = ExplosionInfo(EventsDelegatesAndEnums.DamageType.Ice);
		data.EssenceOfLightning = Item<INVEssenceOfLight>("Essence of Light", "EssenceOfLight");
		data.EssenceOfLightning.UsePrefab = Faded("StunParticle");
		data.EssenceOfShadow = Placed(Item<INVEssenceofShadow>("Essence of Shadow", "EssenceOfShadow"));
		data.FaerieWing = Item<INVFaerieWing>("Faerie Wing", "FaerieWing");
		data.HeartOfTheInnocent = Item<INVHeartOfTheInnocent>("Heart of the Innocent", "HeartOfTheInnocent");
		data.PhoenixFeather = Item<INVPhoenixFeather>("Phoenix Feather", "PhoenixFeather");
		data.PhoenixFeather.ExplosionInfo = ExplosionInfo(EventsDelegatesAndEnums.DamageType.Fire);
		data.RabbitFoot = Item<INVRabbitFoot>("Rabbit Foot", "RabbitFoot");
		data.RabbitFoot.UsePrefab = Blank("RabbitPuff");
		data.RabbitFoot.RabbitPrefabNormal = Rabbit("Rabbit");
		data.RabbitFoot.RabbitPrefabCorrupt = Rabbit("CorruptRabbit");
		data.SpinalCord = Item<INVSpinalCord>("Spinal Cord", "SpinalCord");
		data.WispDust = Item<INVWispDust>("Wisp Dust", "WispDust");
		data.BitOfChaos = Placed(Item<INVBitOfChaos>("Bit of Chaos", "BitOfChaos"));
		// The bombs differ only in their fuse time: 3 seconds for Bomb and VortexBomb, 0.5 for
		// Meteor. All three use the fire explosion and the "BOMB_Explode" clip.
		data.Bomb = Item<INVPlacedEquipment>("Bomb", "Bomb");
		data.Bomb.UsePrefab = Bomb("Bomb", 3f);
		data.DemonHorn = Item<INVDemonHorn>("Demon Horn", "DemonHorn");
		data.DemonHorn.UsePrefab = Boomerang();
		data.JarOfEyeballs = Item<INVJarOfEyeballs>("Jar of Eyeballs", "JarOfEyeballs");
		data.PileOfGunk = Placed(Item<INVPileOfGunk>("Pile of Gunk", "PileOfGunk"));
		data.RobotParts = Placed(Item<INVRobotParts>("Robot Parts", "RobotParts"));
		data.RottenToe = Item<INVRottenToe>("Rotten Toe", "RottenToe");
		data.RottenToe.UsePrefab = Blank("PoisonCloud");
		// Placed gives the hourglass a blank prefab named "Hourglass". Four more blank prefabs
		// follow, one for each ability it affects.
		data.TimeDilator = Placed(Item<INVTimeDilator>("Hourglass", "Hourglass"));
		data.TimeDilator.FireballPrefab = Blank("FireballDilator");
		data.TimeDilator.BladePrefab = Blank("BladeDilator");
		data.TimeDilator.IcePrefab = Blank("IceDilator");
		data.TimeDilator.LightningPrefab = Blank("LightningDilator");
		data.VortexBomb = Item<INVVortexBomb>("Vortex Bomb", "VortexBomb");
		data.VortexBomb.UsePrefab = Bomb("VortexBomb", 3f);
		data.Meteor = Item<INVMeteorSpell>("Meteor", "Meteor");
		data.Meteor.UsePrefab = Bomb("Meteor", 0.5f);
		data.Inferno = Item<INVInfernoSpell>("Inferno", "Inferno");
		data.Inferno.UsePrefab = Inferno();
		data.BlackCurse = Item<INVBlackCurseSpell>("Black Curse", "BlackCurse");
		data.BlackCurse.UsePrefab = Demon();
		data.ChaosRitual = Item<INVChaosRitualSpell>("Chaos Ritual", "ChaosRitual");
		data.ChaosRitual.MinionPrefab = Minion();
		data.ChaosRitual.SpawnParticle = Blank("MinionSpawn");
		aGlobalData.ItemData = data;

		// The GUI atlas takes the icon names plus every item's GUI icon, the potion's upgrade
		// icons and the hourglass's drop icon. The drop atlas takes the drop icon names plus the
		// drop icons of the remaining consumables.
		aGlobalData.GUIAtlas = Atlas("GUIAtlas", Icons(data, GUIIcons, false));
		aGlobalData.DropAtlas = Atlas("DropAtlas", Icons(data, DropIcons, true));
	}

	/// <summary>
	/// A definition with the names and icons derived from aKey, e.g. INV_Fireball and PICKUP_Fireball
	/// for its icons and ITEM_FIREBALL_NAME for its display name.
	/// </summary>
	private static T Item<T>(string aName, string aKey) where T : RNRInventoryItem, new()
	{
		// Worked example: aKey "Fireball" gives DisplayName "ITEM_FIREBALL_NAME", Tooltip
		// "ITEM_FIREBALL_TOOLTIP", NewItemTooltip "ITEM_FIREBALL_NEW" and GUIIcon "INV_Fireball".
		// A usable item also gets the sound "FireballEquip". A consumable also gets DropIcon
		// "PICKUP_Fireball" and the sound "FireballUse".
		string textID = "ITEM_" + aKey.ToUpperInvariant();
		T item = new T { Name = aName, DisplayName = textID + "_NAME", Tooltip = textID + "_TOOLTIP", NewItemTooltip = textID + "_NEW", GUIIcon = "INV_" + aKey };
		// The two type checks are independent, so an item that is both usable and consumable gets
		// both sets of fields.
		INVUsableItem usable = item as INVUsableItem;
		if (usable != null)
			usable.EquipSound = Build.Sound(aKey + "Equip");
		INVConsumable consumable = item as INVConsumable;
		if (consumable != null)
		{
			consumable.DropIcon = "PICKUP_" + aKey;
			consumable.UseSound = Build.Sound(aKey + "Use");
		}
		return item;
	}

	/// <summary>
	/// Returns the same item it is given, so calls can be nested around Item.
	/// </summary>
	private static T Placed<T>(T aItem) where T : INVPlacedEquipment
	{
		aItem.UsePrefab = Blank(aItem.Name.Replace(" ", string.Empty));
		return aItem;
	}

	/// <summary>
	/// The atlas names: aNames plus each item's GUI icons (or drop icons), so every lookup finds its
	/// element.
	/// </summary>
	private static List<string> Icons(RNRItemData aData, string[] aNames, bool aIsDrop)
	{
		// The list starts as a copy of aNames, and then each public field of RNRItemData is
		// visited. A field that holds no RNRInventoryItem yields null and adds nothing. Names are
		// not de-duplicated, so each entry becomes one atlas element.
		List<string> names = new List<string>(aNames);
		foreach (System.Reflection.FieldInfo field in typeof(RNRItemData).GetFields())
		{
			RNRInventoryItem item = field.GetValue(aData) as RNRInventoryItem;
			INVConsumable consumable = item as INVConsumable;
			INVBloodOfTheInnocent potion = item as INVBloodOfTheInnocent;
			// A dropped hourglass takes its drop icon from the GUI atlas (RNRDropItem).
			if (consumable != null && aIsDrop != (item is INVTimeDilator))
				names.Add(consumable.DropIcon);
			if (!aIsDrop && item != null)
				names.Add(item.GUIIcon);
			// The potion's upgrade icons go only into the GUI atlas.
			if (!aIsDrop && potion != null)
				names.AddRange(new[] { potion.Upgrade1Icon, potion.Upgrade2Icon });
		}
		return names;
	}

	private static exAtlas Atlas(string aName, List<string> aNames)
	{
		// Each element is 32 by 32, in list order. An empty list gives an atlas with zero
		// elements.
		exAtlas atlas = new exAtlas { name = aName, elements = new exAtlas.Element[aNames.Count] };
		for (int i = 0; i < aNames.Count; i++)
			atlas.elements[i] = new exAtlas.Element { name = aNames[i], width = 32f, height = 32f };
		return atlas;
	}

	private static void Sounds(GlobalData aGlobalData)
	{
		aGlobalData.SFXCantUseItem = Build.Sound("CantUseItem");
		aGlobalData.SFXEquip = Build.Sound("Equip");
		aGlobalData.SFXBlock = Build.Sound("Block");
		aGlobalData.SFXFreezeStart = Build.Sound("FreezeStart");
		aGlobalData.SFXFreezeEnd = Build.Sound("FreezeEnd");
		aGlobalData.SFXFreezeDeath = Build.Sound("FreezeDeath");
		aGlobalData.SFXDamageFire = Build.Sound("DamageFire");
		aGlobalData.SFXDamageIce = Build.Sound("DamageIce");
		aGlobalData.SFXDamagePoison = Build.Sound("DamagePoison");
		aGlobalData.SFXDamageShadow = Build.Sound("DamageShadow");
		aGlobalData.SFXDamageLight = Build.Sound("DamageLight");
		aGlobalData.ItemPickupSound = Build.Sound("ItemPickup");
		aGlobalData.BoxLiftSound = Build.Sound("BoxLift");
		aGlobalData.BoxDropSound = Build.Sound("BoxDrop");
	}

	/// <summary>
	/// An empty prefab: an effect or placed object whose art is all it has.
	/// </summary>
	private static GameObject Blank(string aName)
	{
		// A blank prefab is only a root with a child sprite named "Sprite".
		GameObject obj = EngineHost.CreatePrefab(aName);
		Build.Add<exSprite>("Sprite", obj);
		return obj;
	}

	/// <summary>
	/// A prefab with a fading sprite (a stun particle flashes its faders).
	/// </summary>
	private static GameObject Faded(string aName)
	{
		GameObject obj = EngineHost.CreatePrefab(aName);
		Build.Add<exSprite>("Sprite", obj).gameObject.AddComponent<RNRSpriteFader>();
		return obj;
	}

	/// <summary>
	/// Damage to enemies and bosses.
	/// </summary>
	public static RNRDamageInfo Damage(EventsDelegatesAndEnums.DamageType aType)
	{
		// Each call returns a new RNRDamageInfo with its own Targets list. That is why setting
		// IsOncePerObject on the ice shot's or the blade's info leaves every other prefab's info
		// unchanged.
		return new RNRDamageInfo { DamageType = aType, Targets = new List<string> { "Enemy", "Boss" } };
	}

	private static RNRExplosionInfo ExplosionInfo(EventsDelegatesAndEnums.DamageType aType)
	{
		// Explosions use the wall mask as their obstruction layers, along with fresh damage info
		// of the given type.
		return new RNRExplosionInfo { DamageInfo = Damage(aType), ObstructionLayers = Build.WallMask };
	}

	private static GameObject Explosion()
	{
		GameObject obj = EngineHost.CreatePrefab("Explosion");
		obj.AddComponent<SphereCollider>().isTrigger = true;
		RNRExplosion explosion = obj.AddComponent<RNRExplosion>();
		// One explosion for both sides: the player's bombs hurt enemies, the dragon's slam the player.
		explosion.AffectLayers = Build.EnemyMask | Build.PlayerMask;
		explosion.Sprite = Sprites.Animated("Sprite", obj);
		explosion.ContactDamage = obj.AddComponent<RNRContactDamage>();
		// Unlike the Damage helper, this damage info is left blank, with no Targets list set.
		explosion.ContactDamage.DamageInfo = new RNRDamageInfo();
		return obj;
	}

	/// <summary>
	/// The fireball: a projectile that flies along its right vector, hurts the first enemy it
	/// touches, and (with the primary upgrade) explodes.
	/// </summary>
	private static GameObject Fireball()
	{
		GameObject obj = EngineHost.CreatePrefab("Fireball");
		obj.tag = "FireBall";
		obj.layer = 15;
		SphereCollider collider = obj.AddComponent<SphereCollider>();
		collider.isTrigger = true;
		collider.radius = 0.25f;
		// In Unity, trigger contacts need a Rigidbody on at least one side. Making it kinematic
		// keeps physics from moving the fireball, which RNRProjectile moves itself at MoveSpeed.
		obj.AddComponent<Rigidbody>().isKinematic = true;
		obj.AddComponent<RNRSoundFX>();
		RNRProjectile projectile = obj.AddComponent<RNRProjectile>();
		projectile.Sprite = Sprites.Animated("Sprite", obj, "FIREBALL_Fly");
		projectile.DeathAnim = "FIREBALL_Death";
		// The fly clip is set up by Animated, and the death clip is added here without looping
		// under the name kept in DeathAnim.
		Sprites.AddClip(projectile.Sprite.spanim, projectile.DeathAnim, false);
		projectile.MoveSpeed = 8f;
		projectile.MaxLifeTime = 2f;
		RNRContactDamage damage = obj.AddComponent<RNRContactDamage>();
		damage.DamageInfo = Damage(EventsDelegatesAndEnums.DamageType.Fire);
		damage.IsConstantDamage = false;
		// The contact damage is not constant and is dealt once.
		damage.IsDamageOnce = true;
		RNRExplosive explosive = obj.AddComponent<RNRExplosive>();
		explosive.ExplosionInfo = ExplosionInfo(EventsDelegatesAndEnums.DamageType.Fire);
		// The fireball explodes with fire damage but, unlike a bomb, does not shake the camera.
		explosive.IsShakeCamera = false;
		RNRFireballFlecks flecks = obj.AddComponent<RNRFireballFlecks>();
		flecks.FleckOnePrefab = Blank("Fleck1");
		flecks.FleckTwoPrefab = Blank("Fleck2");
		return obj;
	}

	private static GameObject Shield()
	{
		GameObject obj = EngineHost.CreatePrefab("Shield");
		obj.tag = "Shield";
		obj.AddComponent<SphereCollider>().radius = 0.75f;
		obj.AddComponent<RNRSquashStretchAnimator>().SquashStretchParent = Build.Add<exSprite>("Sprite", obj).transform;
		obj.AddComponent<RNRSpriteEffects>();
		obj.AddComponent<RNRShield>();
		return obj;
	}

	private static GameObject IceShot()
	{
		GameObject obj = EngineHost.CreatePrefab("IceShot");
		obj.tag = "Ice Shot";
		obj.AddComponent<RNRSoundFX>();
		RNRIceShot ice = obj.AddComponent<RNRIceShot>();
		ice.ContactLayers = Build.EnemyMask;
		ice.Sprite = Sprites.Animated("Sprite", obj);
		// These clip names must match AnimNormal and AnimUpgraded on the Ice Shot item, which are
		// set to the same strings in Create.
		Sprites.AddClip(ice.Sprite.spanim, "ICE_Normal", false);
		Sprites.AddClip(ice.Sprite.spanim, "ICE_Upgraded", false);
		ice.ContactDamage = obj.AddComponent<RNRContactDamage>();
		ice.ContactDamage.DamageInfo = Damage(EventsDelegatesAndEnums.DamageType.Ice);
		ice.ContactDamage.DamageInfo.IsOncePerObject = true;
		ice.ContactDamage.IsConstantDamage = false;
		ice.ShootSFX = Build.Sound("IceShoot");
		return obj;
	}

	/// <summary>
	/// One arc of the lightning chain: two tendrils (named 1 and 2) whose clip follows the arc's
	/// length.
	/// </summary>
	private static GameObject LightningArc()
	{
		GameObject obj = EngineHost.CreatePrefab("LightningArc");
		obj.AddComponent<RNRSoundFX>();
		RNRLightningArc arc = obj.AddComponent<RNRLightningArc>();
		arc.DamageInfo = Damage(EventsDelegatesAndEnums.DamageType.Light);
		arc.CrackleSound = Build.Sound("Crackle");
		arc.AttachSound = Build.Sound("LightningAttach");
		// There are two tendrils, and each gets seven looping clips, "LIGHTNING_Length1" to
		// "LIGHTNING_Length7". clips is indexed from zero, so length 3 is stored in clips[2] and
		// assigned to Length3Anim.
		for (int t = 1; t <= 2; t++)
		{
			exSprite sprite = Sprites.Animated("Tendril " + t, obj);
			sprite.width = 1f;
			RNRLightningTendril tendril = sprite.gameObject.AddComponent<RNRLightningTendril>();
			string[] clips = new string[7];
			for (int length = 1; length <= 7; length++)
			{
				clips[length - 1] = "LIGHTNING_Length" + length;
				Sprites.AddClip(sprite.spanim, clips[length - 1], true);
			}
			tendril.Length1Anim = clips[0];
			tendril.Length2Anim = clips[1];
			tendril.Length3Anim = clips[2];
			tendril.Length4Anim = clips[3];
			tendril.Length5Anim = clips[4];
			tendril.Length6Anim = clips[5];
			tendril.Length7Anim = clips[6];
		}
		return obj;
	}

	/// <summary>
	/// The Black Blade's swinging blade; it plays the player's slash states.
	/// </summary>
	private static GameObject Blade()
	{
		GameObject obj = EngineHost.CreatePrefab("BlackBlade");
		RNRBlackBlade blade = obj.AddComponent<RNRBlackBlade>();
		blade.ContactLayers = Build.EnemyMask;
		blade.ContactDamage = obj.AddComponent<RNRContactDamage>();
		blade.ContactDamage.DamageInfo = Damage(EventsDelegatesAndEnums.DamageType.Shadow);
		blade.ContactDamage.DamageInfo.IsOncePerObject = true;
		blade.ContactDamage.IsConstantDamage = false;
		blade.Sprite = Sprites.Animated("Sprite", obj);
		// Only the eight directional clips below are added to the blade's sprite. The two swing
		// names here are not added as clips.
		blade.ForwardSwingAnim = "Slash Forward";
		blade.BackwardSwingAnim = "Slash Reverse";
		blade.SwingLength = 0.3f;
		blade.DamageDelay = 0.1f;
		blade.SouthAnimShortForward = "BLADE_SouthShortForward";
		blade.SouthAnimShortReverse = "BLADE_SouthShortReverse";
		blade.SouthAnimLongForward = "BLADE_SouthLongForward";
		blade.SouthAnimLongReverse = "BLADE_SouthLongReverse";
		blade.WestAnimShortForward = "BLADE_WestShortForward";
		blade.WestAnimShortReverse = "BLADE_WestShortReverse";
		blade.WestAnimLongForward = "BLADE_WestLongForward";
		blade.WestAnimLongReverse = "BLADE_WestLongReverse";
		// All eight south and west clips are added without looping, each with the same extra count
		// argument of 3.
		foreach (string clip in new[] { blade.SouthAnimShortForward, blade.SouthAnimShortReverse, blade.SouthAnimLongForward,
			blade.SouthAnimLongReverse, blade.WestAnimShortForward, blade.WestAnimShortReverse, blade.WestAnimLongForward, blade.WestAnimLongReverse })
			Sprites.AddClip(blade.Sprite.spanim, clip, false, 3);
		return obj;
	}

	/// <summary>
	/// The Demon Horn's boomerang, with a particle for each ability it takes the element of.
	/// </summary>
	private static GameObject Boomerang()
	{
		GameObject obj = EngineHost.CreatePrefab("Boomerang");
		obj.AddComponent<SphereCollider>().isTrigger = true;
		obj.AddComponent<RNRLayerElement>();
		RNRBoomerang boomerang = obj.AddComponent<RNRBoomerang>();
		boomerang.Damage = obj.AddComponent<RNRContactDamage>();
		boomerang.Damage.DamageInfo = Damage(EventsDelegatesAndEnums.DamageType.Normal);
		// There is one particle system child for each element: fire, ice, shadow and lightning.
		boomerang.ParticleFire = Build.Add<ParticleSystem>("Fire", obj);
		boomerang.ParticleIce = Build.Add<ParticleSystem>("Ice", obj);
		boomerang.ParticleShadow = Build.Add<ParticleSystem>("Shadow", obj);
		boomerang.ParticleLightning = Build.Add<ParticleSystem>("Lightning", obj);
		return obj;
	}

	private static GameObject Rabbit(string aName)
	{
		GameObject obj = Blank(aName);
		obj.AddComponent<RNRLayerElement>();
		return obj;
	}

	/// <summary>
	/// The Jar of Eyeballs' option: it orbits the player and shoots at enemies near it.
	/// </summary>
	private static GameObject Option()
	{
		GameObject obj = EngineHost.CreatePrefab("Option");
		obj.AddComponent<RNRSoundFX>();
		// The option's health component destroys the object when it dies.
		obj.AddComponent<RNRHealthComponent>().IsDestroyOnDeath = true;
		obj.AddComponent<RNRSquashStretchAnimator>().SquashStretchParent = Build.Add<exSprite>("Sprite", obj).transform;
		obj.AddComponent<RNRSpriteEffects>();
		RNROption option = obj.AddComponent<RNROption>();
		option.BulletPrefab = Blank("OptionBullet");
		RNRBulletSpawner spawner = Build.Add<RNRBulletSpawner>("Spawner", obj);
		spawner.Sprite = Sprites.Animated("SpawnerSprite", spawner.gameObject);
		// AddClip returns the name of the clip it added, and that name becomes the spawner's
		// default animation.
		spawner.Sprite.spanim.defaultAnimation = Sprites.AddClip(spawner.Sprite.spanim, "OPTION_Spawn", false);
		return obj;
	}

	/// <summary>
	/// A bomb that explodes aSeconds after it is placed and is gone when its explode clip ends.
	/// </summary>
	private static GameObject Bomb(string aName, float aSeconds)
	{
		// The timer and the explosive share one sprite. ExplosionTime takes aSeconds, and the
		// explode clip is added without looping under ExplodeAnimation.
		GameObject obj = EngineHost.CreatePrefab(aName);
		obj.AddComponent<RNRSoundFX>();
		obj.AddComponent<RNRSpriteEffects>();
		RNRExplosive explosive = obj.AddComponent<RNRExplosive>();
		explosive.ExplosionInfo = ExplosionInfo(EventsDelegatesAndEnums.DamageType.Fire);
		explosive.Sprite = Sprites.Animated("Sprite", obj);
		explosive.ExplodeAnimation = "BOMB_Explode";
		Sprites.AddClip(explosive.Sprite.spanim, explosive.ExplodeAnimation, false);
		RNRTimedExplosive timer = obj.AddComponent<RNRTimedExplosive>();
		timer.Sprite = explosive.Sprite;
		timer.ExplosionTime = aSeconds;
		return obj;
	}

	/// <summary>
	/// The Inferno: its clips call back to start the loop and to remove it when faded out.
	/// </summary>
	private static GameObject Inferno()
	{
		GameObject obj = EngineHost.CreatePrefab("Inferno");
		obj.AddComponent<SphereCollider>().isTrigger = true;
		RNRInferno inferno = obj.AddComponent<RNRInferno>();
		inferno.Sprite = Sprites.Animated("Sprite", obj);
		inferno.Sprite.gameObject.AddComponent<RNRSpriteFader>();
		inferno.FadeInAnim = "INFERNO_FadeIn";
		inferno.LoopAnim = "INFERNO_Loop";
		inferno.FadeOutAnim = "INFERNO_FadeOut";
		// Only the loop clip repeats. Each fade plays once, with an event at 0.4 seconds that
		// calls the named method.
		Sprites.AddClip(inferno.Sprite.spanim, inferno.LoopAnim, true);
		// Each fade's event comes at its end: 4 frames of 0.1 seconds.
		Sprites.Once(inferno.Sprite, inferno.FadeInAnim, 4, (0.4f, "BeginLoopAnim"));
		Sprites.Once(inferno.Sprite, inferno.FadeOutAnim, 4, (0.4f, "DestroyInferno"));
		return obj;
	}

	/// <summary>
	/// The Black Curse's demon, steered while the spell is held; once released, its exit clip's
	/// event removes it.
	/// </summary>
	private static GameObject Demon()
	{
		GameObject obj = EngineHost.CreatePrefab("BlackCurseDemon");
		obj.AddComponent<Rigidbody>();
		obj.AddComponent<SphereCollider>().isTrigger = true;
		RNRBlackCurseDemon demon = obj.AddComponent<RNRBlackCurseDemon>();
		demon.Interactable = obj.AddComponent<RNRInteractableObject>();
		demon.Motor = obj.AddComponent<RNRActorMotor>();
		demon.CurrentAnimation = obj.AddComponent<Animation>();
		demon.DeathAnimation = "DEMON_Exit";
		// The clip lasts 0.5 seconds and its event fires at 0.5, so DestroyThis is called as the
		// clip ends. It is registered under DeathAnimation's name so that playing "DEMON_Exit"
		// finds it.
		AnimationClip exit = new AnimationClip { length = 0.5f };
		exit.AddEvent(new AnimationEvent { functionName = "DestroyThis", time = 0.5f });
		demon.CurrentAnimation.AddClip(exit, demon.DeathAnimation);
		RNRContactDamage damage = obj.AddComponent<RNRContactDamage>();
		damage.DamageInfo = Damage(EventsDelegatesAndEnums.DamageType.Shadow);
		Build.Add<exSprite>("Sprite", obj);
		return obj;
	}

	/// <summary>
	/// The Chaos Ritual's minion: it follows the player and shoots at enemies.
	/// </summary>
	private static GameObject Minion()
	{
		GameObject obj = EngineHost.CreatePrefab("Minion");
		obj.AddComponent<Rigidbody>();
		obj.AddComponent<RNRSoundFX>();
		obj.AddComponent<RNRHealthComponent>().IsDestroyOnDeath = true;
		obj.AddComponent<RNRActorMotor>();
		obj.AddComponent<RNRLayerElement>();
		RNRMinion minion = obj.AddComponent<RNRMinion>();
		minion.FlyAnim = "MINION_Fly";
		minion.ShootAnim = "MINION_Shoot";
		minion.Sprite = Sprites.Animated("Sprite", obj, minion.FlyAnim);
		Sprites.AddClip(minion.Sprite.spanim, minion.ShootAnim, false);
		// The minion carries two launchers, a normal one and an upgraded one, as separate
		// children.
		minion.AttackLauncher = Build.Add<RNRBulletHellLauncher>("Launcher", obj);
		minion.AttackLauncherUpgraded = Build.Add<RNRBulletHellLauncher>("LauncherUpgraded", obj);
		minion.TeleportParticle = Blank("MinionTeleport");
		return obj;
	}
}
