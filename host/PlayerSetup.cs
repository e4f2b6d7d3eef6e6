// The player, placed in each zone scene: the hero object that RNRPlayer and its components read, the
// level's "Ground" sort layer it stands on, and a checkpoint a few steps east of the first entrance
// that the death handler respawns at once the player has walked through it.
using UnityEngine;

public static class PlayerSetup
{
	/// <summary>
	/// One shared name: the level's layer list, the checkpoint's layer and the player's start layer
	/// all use it.
	/// </summary>
	public const string GroundLayer = "Ground";

	// The body's states as RNR_Rack_Body_Anim_Controller sets them up; each plays clip
	// RACK_<facing>_<state without spaces>, e.g. RACK_South_BigCastIn.
	private static readonly string[] BodyStates = { "Idle", "Walk", "Shoot In", "Shoot", "Shoot Out", "Place Item",
		"Manipulate Idle", "Manipulate Walk", "Big Cast In", "Big Cast Loop", "Big Cast Out", "Slash Forward",
		"Slash Reverse", "Teleport", "Jump In", "Jump", "Jump Out", "Hit", "Fall Hole", "Fall Cliff", "Fall Cliff Loop" };
	/// <summary>
	/// Membership here makes a body clip loop; entries must match BodyStates spelling exactly,
	/// spaces included, e.g. "Big Cast Loop".
	/// </summary>
	private static readonly string[] LoopingStates = { "Idle", "Walk", "Shoot", "Manipulate Idle", "Manipulate Walk",
		"Big Cast Loop", "Jump", "Fall Cliff Loop" };
	// West-side facings only: the east side mirrors them.
	private static readonly string[] Facings = { "North", "NorthWest", "West", "SouthWest", "South" };

	public static void Create(RNRLevelData aLevelData)
	{
		// Adds the layer only when no layer has that name, so a level that already has one keeps a
		// single entry.
		if (!aLevelData.Layers.Exists(aLayer => aLayer.Name == GroundLayer))
			aLevelData.Layers.Add(new RNRLayer { Name = GroundLayer });
		// Needs at least one entrance, or Entrances[0] throws; the checkpoint sits 2 units along x
		// from the first entrance.
		Checkpoint(aLevelData, aLevelData.Entrances[0].Transform.position + Vector3.right * 2f);
		Player();
	}

	/// <summary>
	/// A checkpoint at aPosition (it registers when the player enters its trigger) and the level
	/// data's checkpoint handler.
	/// </summary>
	private static void Checkpoint(RNRLevelData aLevelData, Vector3 aPosition)
	{
		aLevelData.gameObject.AddComponent<RNRCheckpointHandler>();
		GameObject obj = Puzzles.Trigger("Checkpoint", aPosition);
		RNRCheckpoint checkpoint = obj.AddComponent<RNRCheckpoint>();
		checkpoint.RespawnPoint = Build.Obj("RespawnPoint", obj).transform;
		// The respawn point sits on the checkpoint's own origin.
		checkpoint.RespawnPoint.localPosition = Vector3.zero;
		checkpoint.CameraTrigger = obj.AddComponent<RNRCameraTrigger>();
		checkpoint.CheckpointLayer = GroundLayer;
	}

	private static void Player()
	{
		GameObject root = Build.Obj("Player");
		root.tag = "Player";
		root.layer = Build.PlayerLayer;
		// Drag 8 and a collider radius of 0.4; the actor's Radius below uses the same 0.4.
		Rigidbody body = root.AddComponent<Rigidbody>();
		body.drag = 8f;
		root.AddComponent<SphereCollider>().radius = 0.4f;
		root.AddComponent<RNRSoundFX>();

		Transform center = Build.Obj("VisualCenter", root).transform;
		// Half a unit above the root; this one transform serves as center or origin for the actor,
		// motor, health, physics handler and the player's spawner and lightning.
		center.localPosition = new Vector3(0f, 0.5f, 0f);
		// The body and leg sprites both go under Art, which is the squash-stretch parent, while
		// the shadow is built on the root, outside it.
		GameObject art = Build.Obj("Art", root);
		exSprite bodySprite = Sprites.Animated("Body", art);
		GameObject shadow = Build.Add<exSprite>("Shadow", root).gameObject;
		shadow.AddComponent<RNRSpriteFader>();

		RNRActor actor = root.AddComponent<RNRActor>();
		actor.VisualCenter = center;
		actor.SpriteAnimation = bodySprite.spanim;
		actor.Radius = 0.4f;

		RNRActorMotor motor = root.AddComponent<RNRActorMotor>();
		motor.VisualCenter = center;
		motor.Acceleration = 25f;

		RNRHealthComponent health = root.AddComponent<RNRHealthComponent>();
		health.Center = center;
		health.Sprite = bodySprite;
		health.Shadow = shadow;
		health.DeathAnim = "RACK_Death";
		health.IsDestroyOnDeath = false;
		health.InvincibleOnHit = true;

		RNRSquashStretchAnimator squashStretch = root.AddComponent<RNRSquashStretchAnimator>();
		squashStretch.SquashStretchParent = art.transform;
		// Slot A starts empty (the serializer's blank ability would keep the first ability out of it).
		RNRInventory inventory = root.AddComponent<RNRInventory>();
		inventory.SlotAItem = null;
		inventory.ItemObstructionMask = Build.WallMask;
		root.AddComponent<RNRInteractionHandler>().BlockingLayers = Build.WallMask;
		root.AddComponent<RNRSwitchPresser>();
		RNRSpriteEffects spriteEffects = root.AddComponent<RNRSpriteEffects>();
		root.AddComponent<RNRGhosting>().Sprite = bodySprite;
		root.AddComponent<RNRPhysicsHandler>().Origin = center;
		root.AddComponent<RNRLayerElement>().StartLayerName = GroundLayer;
		root.AddComponent<RNRContactDamage>().DamageInfo = Items.Damage(EventsDelegatesAndEnums.DamageType.Normal);

		RNR_Rack_Body_Anim_Controller bodyAnim = root.AddComponent<RNR_Rack_Body_Anim_Controller>();
		bodyAnim.Sprite = bodySprite;
		bodyAnim.Shadow = shadow;
		// BodyAnimations registers every body clip on the sprite's animation and returns one state
		// per BodyStates entry.
		bodyAnim.AnimationStates = BodyAnimations(bodySprite.spanim);

		exSprite legSprite = Sprites.Animated("Legs", art);
		RNR_Rack_Leg_Anim_Controller legs = legSprite.gameObject.AddComponent<RNR_Rack_Leg_Anim_Controller>();
		legs.Rack = actor;
		legs.LegSprite = legSprite;
		// Fills the legs' walk and strafe fields before the body controller is linked to them.
		LegAnimations(legs);
		bodyAnim.LegAnimator = legs;

		// The target handler's Player is filled in only after RNRPlayer is added further down.
		RNRTargetHandler targetHandler = Build.Add<RNRTargetHandler>("TargetHandler", root);
		legs.TargetHandler = targetHandler;
		targetHandler.ObstructionMask = Build.WallMask;

		RNRFreezeEffect freeze = root.AddComponent<RNRFreezeEffect>();
		freeze.Health = health;
		freeze.SpriteAnim = bodySprite.spanim;
		freeze.Motor = motor;
		freeze.AnimController = bodyAnim;
		freeze.SquashStretch = squashStretch;
		RNRStatusEffectHandler effects = root.AddComponent<RNRStatusEffectHandler>();
		// All six status-effect prefabs point to the same Items.HazardPrefab.
		effects.PuddlePrefab = effects.BombPrefab = effects.DemonballPrefab = Items.HazardPrefab;
		effects.LCPrefab = effects.BulletPrefab = effects.IceBlockPrefab = Items.HazardPrefab;

		RNRHangoverHandler hangover = root.AddComponent<RNRHangoverHandler>();
		hangover.AudioSource = Build.Add<AudioSource>("WispDustSound", root);
		// Three tiers: tier 0 gives damage 1.1 and speed 0.9, tier 1 gives 1.2 and 0.8, tier 2
		// gives 1.3 and 0.7, as floats and so only near those values.
		for (int tier = 0; tier < 3; tier++)
			hangover.HangoverInfos.Add(new RNRHangoverInfo { DamageMultiplier = 1.1f + 0.1f * tier, SpeedMod = 0.9f - 0.1f * tier });

		RNRInvincibilityEffect invincibility = root.AddComponent<RNRInvincibilityEffect>();
		invincibility.SpriteEffects = spriteEffects;
		invincibility.Health = health;
		invincibility.HueColors = new Color[] { Color.red, Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta };

		// Added after the components that reference it, then wired into the target handler and the
		// death handler.
		RNRPlayer player = root.AddComponent<RNRPlayer>();
		targetHandler.Player = player;
		RNRPlayerDeathHandler death = root.AddComponent<RNRPlayerDeathHandler>();
		death.Player = player;
		death.Legs = legSprite;
		// BodyAnimations registers this clip on the body animation once, not once per facing.
		death.ZoneTeleportAnim = "RACK_TeleportOut";

		player.SpawnerOrigin = center;
		player.LightningOrigin = center;
		player.HitSound1 = Build.Sound("Hit1");
		player.HitSound2 = Build.Sound("Hit2");
		player.HitSound3 = Build.Sound("Hit3");
		player.SpellBookLoop = Build.Sound("SpellBookLoop");
		player.FireballSpawnAnim = "SPAWNER_Fireball";
		player.LightningSpawnAnim = "SPAWNER_Lightning";
		player.IceSpawnAnim = "SPAWNER_Ice";
		player.SpellbookOpenAnim = "SPAWNER_SpellbookOpen";
		player.SpellbookCloseAnim = "SPAWNER_SpellbookClose";
		player.AbilitySpawner = Sprites.Animated("AbilitySpawner", root);
		// Each spawn clip is added to the spawner's animation as non-looping, with the names read
		// from the fields just set, so a changed name stays registered.
		foreach (string clip in new[] { player.FireballSpawnAnim, player.LightningSpawnAnim, player.IceSpawnAnim, player.SpellbookOpenAnim, player.SpellbookCloseAnim })
			Sprites.AddClip(player.AbilitySpawner.spanim, clip, false);
		player.StreamEnterAnim = "STREAM_Enter";
		player.StreamLoopAnim = "STREAM_Loop";
		player.StreamEndAnim = "STREAM_End";
		// The loop clip is passed as the third argument; the enter and end clips are added as
		// non-looping.
		player.MagicStream = Sprites.Animated("MagicStream", root, player.StreamLoopAnim);
		Sprites.AddClip(player.MagicStream.spanim, player.StreamEnterAnim, false);
		Sprites.AddClip(player.MagicStream.spanim, player.StreamEndAnim, false);
		player.DemonTornadoParticle = Build.Add<ParticleSystem>("DemonTornado", root);

		RNROptionManager options = Build.Add<RNROptionManager>("Options", root);
		options.Actor = actor;
		options.OptionPrefab = Items.OptionPrefab;
		GameObject hourglass = Build.Obj("Hourglass", root);
		hourglass.AddComponent<RNRHourglass>();
		Build.Add<exSprite>("Glass", hourglass).gameObject.AddComponent<RNRSpriteFader>();
	}

	private static RNRAnimationState[] BodyAnimations(exSpriteAnimation aAnimation)
	{
		RNRAnimationState[] states = new RNRAnimationState[BodyStates.Length];
		for (int i = 0; i < BodyStates.Length; i++)
		{
			// Clips are indexed in Facings order, 0 North through 4 South, and the state
			// assignment below depends on that order.
			string[] clips = new string[Facings.Length];
			for (int f = 0; f < Facings.Length; f++)
			{
				// Spaces are dropped from the state name, e.g. "Fall Cliff Loop" facing West gives
				// RACK_West_FallCliffLoop.
				clips[f] = "RACK_" + Facings[f] + "_" + BodyStates[i].Replace(" ", string.Empty);
				// A clip loops only if its state is in LoopingStates; the last argument is 8 for
				// Teleport and 4 for every other state, and 21 states times 5 facings give 105
				// clips.
				Sprites.AddClip(aAnimation, clips[f], System.Array.IndexOf(LoopingStates, BodyStates[i]) >= 0, BodyStates[i] == "Teleport" ? 8 : 4);
			}
			states[i] = new RNRAnimationState { Name = BodyStates[i], IsUseComplexFacingDirection = true,
				NorthAnimation = clips[0], NorthWestAnimation = clips[1], WestAnimation = clips[2], SouthWestAnimation = clips[3], SouthAnimation = clips[4] };
		}
		// The death and teleport-out clips are added once each, with no facings; their names match
		// health.DeathAnim and the death handler's ZoneTeleportAnim.
		Sprites.AddClip(aAnimation, "RACK_Death", false, 10);
		Sprites.AddClip(aAnimation, "RACK_TeleportOut", false, 8);
		return states;
	}

	private static void LegAnimations(RNR_Rack_Leg_Anim_Controller aLegs)
	{
		exSpriteAnimation animation = aLegs.LegSprite.spanim;
		string[] walks = new string[Facings.Length];
		string[] strafes = new string[Facings.Length];
		for (int f = 0; f < Facings.Length; f++)
		{
			// E.g. RACK_Legs_SouthWest_Strafe; all ten leg clips loop.
			walks[f] = "RACK_Legs_" + Facings[f] + "_Walk";
			strafes[f] = "RACK_Legs_" + Facings[f] + "_Strafe";
			Sprites.AddClip(animation, walks[f], true);
			Sprites.AddClip(animation, strafes[f], true);
		}
		// These fields take their indices in Facings order, so reordering Facings would put clips
		// on the wrong fields.
		aLegs.NorthWalk = walks[0];
		aLegs.NorthWestWalk = walks[1];
		aLegs.WestWalk = walks[2];
		aLegs.SouthWestWalk = walks[3];
		aLegs.SouthWalk = walks[4];
		aLegs.NorthStrafe = strafes[0];
		aLegs.NorthWestStrafe = strafes[1];
		aLegs.WestStrafe = strafes[2];
		aLegs.SouthWestStrafe = strafes[3];
		aLegs.SouthStrafe = strafes[4];
	}
}
