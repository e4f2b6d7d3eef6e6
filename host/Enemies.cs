// The enemies and bosses of the zone scenes: WM_Field holds monsters whose AI shows the behaviours at
// work, DUN_Castle_Boss the dragon knight's fight; other zones get none. Art and sound are blank
// placeholders; animation clips (see Sprites) stand for the art's by their names, lengths and events.
using UnityEngine;

public static class Enemies
{
	public const string FieldZone = Puzzles.Field;
	public const string BossZone = "DUN_Castle_Boss";

	private static readonly string[] MonsterStates = { "Idle", "Walk", "Melee", "Ranged", "Death" };

	public static void Create(RNRLevelData aLevelData)
	{
		if (aLevelData.LevelName == FieldZone)
			Field();
		else if (aLevelData.LevelName == BossZone)
			CastleBoss(aLevelData);
	}

	/// <summary>
	/// A grunt east of the entrance and an archer north-west of it wander in their zones; once the
	/// player comes near, the grunt chases him and swings (its touch hurts), the archer shoots.
	/// </summary>
	private static void Field()
	{
		Build.Add<AStarLite>("PathNodes", null);
		GameObject soul = SoulPrefab();

		RNRAIBehaviorHandler grunt = Monster("Grunt", new Vector3(8f, 0f, 0f), 6, 7, soul);
		RNRChasePlayerBehavior chase = grunt.BehaviorContainer.AddComponent<RNRChasePlayerBehavior>();
		chase.ActivateDistance = 5f;
		chase.DeactivateDistance = 10f;
		RNRMeleeAttackPlayerBehavior melee = grunt.BehaviorContainer.AddComponent<RNRMeleeAttackPlayerBehavior>();
		melee.ActivateDistance = 0.9f;
		melee.DamageRadius = 1f;
		melee.DamageableLayers = Build.PlayerMask;
		melee.Priority = 2;
		melee.BehaviorLength = 1f;
		melee.IsResetMotor = true;
		melee.DamageInfo = Damage(grunt.transform);

		RNRAIBehaviorHandler archer = Monster("Archer", new Vector3(-7f, 5f, 0f), 4, 5, soul);
		RNRRangedAttackBehavior ranged = archer.BehaviorContainer.AddComponent<RNRRangedAttackBehavior>();
		ranged.ActivateDistance = 6f;
		ranged.AimAtPlayer = true;
		ranged.HasCooldown = true;
		ranged.MinCooldown = 1.5f;
		ranged.MaxCooldown = 2.5f;
		ranged.ProjectilePrefab = Shot("Arrow", EventsDelegatesAndEnums.DamageType.Normal);
	}

	/// <summary>
	/// A monster that wanders in a zone around aPosition and idles in turn: actor, health, motor and
	/// body, an animated sprite under the standard controller, touch damage, a soul drop, the freeze
	/// effect, and the AI handler whose behaviours sit in its Behaviors child.
	/// </summary>
	private static RNRAIBehaviorHandler Monster(string aName, Vector3 aPosition, int aHitPoints, int aSouls, GameObject aSoul)
	{
		GameObject obj = Body(aName, "Enemy", 0.5f);
		RNRHealthComponent health = obj.GetComponent<RNRHealthComponent>();
		health.MaxHPNormal = aHitPoints;
		health.MaxHPHard = aHitPoints * 2;
		health.DeathAnim = "Death";
		obj.AddComponent<PathFinder>().PathfindingMask = Build.WallMask;

		exSprite sprite = Sprites.Animated("Sprite", obj, MonsterStates);
		health.Sprite = sprite;
		RNR_MON_Standard_Anim_Controller anim = obj.AddComponent<RNR_MON_Standard_Anim_Controller>();
		anim.Sprite = sprite;
		anim.AnimationStates = new RNRAnimationState[MonsterStates.Length];
		for (int i = 0; i < MonsterStates.Length; i++)
		{
			string clip = MonsterStates[i];
			anim.AnimationStates[i] = new RNRAnimationState { Name = clip, NorthAnimation = clip, WestAnimation = clip, SouthAnimation = clip };
		}
		anim.CurrentState = anim.AnimationStates[0];

		RNRDropInventory drop = obj.AddComponent<RNRDropInventory>();
		drop.SoulDropPrefab = aSoul;
		drop.SoulDropCount = aSouls;
		drop.IsDropItem = false;

		RNRAIBehaviorHandler handler = Handler(obj);
		RNRFreezeEffect freeze = obj.AddComponent<RNRFreezeEffect>();
		freeze.Health = health;
		freeze.SpriteAnim = sprite.spanim;
		freeze.AIHandler = handler;
		freeze.Motor = obj.GetComponent<RNRActorMotor>();
		freeze.AnimController = anim;

		RNRWanderZone zone = Build.Add<RNRWanderZone>(aName + "Zone", null);
		zone.transform.position = aPosition;
		RNRWanderBehavior wander = handler.BehaviorContainer.AddComponent<RNRWanderBehavior>();
		wander.TargetReachedDistance = 0.3f;
		wander.LengthMin = 1f;
		wander.LengthMax = 3f;
		RNRIdleBehavior idle = handler.BehaviorContainer.AddComponent<RNRIdleBehavior>();
		idle.PatternIndex = 1;
		idle.StaticLength = 1f;
		obj.transform.position = aPosition;
		return handler;
	}

	/// <summary>
	/// What every fighter has: tag, layer, rigidbody slowed by drag (the motor adds velocity each step; as
	/// for the player, a speed of 50 comes to about 4 units a second), collider, sounds, actor,
	/// health, lightning's hold, motor, a target point, and touch damage to the player. It stands at the origin, so
	/// that children keep their places when it is moved to its own.
	/// </summary>
	private static GameObject Body(string aName, string aTag, float aRadius)
	{
		GameObject obj = Build.Obj(aName);
		obj.tag = aTag;
		obj.layer = Build.EnemyLayer;
		obj.AddComponent<Rigidbody>().drag = 8f;
		obj.AddComponent<SphereCollider>().radius = aRadius;
		obj.AddComponent<RNRSoundFX>();
		obj.AddComponent<RNRActor>().Radius = aRadius;
		obj.AddComponent<RNRHealthComponent>();
		obj.AddComponent<RNRLightningInteractable>();
		obj.AddComponent<RNRActorMotor>().Acceleration = 25f;
		obj.AddComponent<RNRTargetable>();
		obj.AddComponent<RNRContactDamage>().DamageInfo = Damage(obj.transform);
		return obj;
	}

	private static RNRAIBehaviorHandler Handler(GameObject aObj)
	{
		RNRAIBehaviorHandler handler = aObj.AddComponent<RNRAIBehaviorHandler>();
		handler.BehaviorContainer = Build.Obj("Behaviors", aObj);
		handler.LOSMask = Build.WallMask;
		return handler;
	}

	/// <summary>
	/// Damage to the player.
	/// </summary>
	private static RNRDamageInfo Damage(Transform aDamager, EventsDelegatesAndEnums.DamageType aType = EventsDelegatesAndEnums.DamageType.Normal)
	{
		RNRDamageInfo info = new RNRDamageInfo { Damager = aDamager, DamageType = aType };
		info.Targets.Add("Player");
		return info;
	}

	/// <summary>
	/// A shot that flies along its right axis and hurts the player once on touch.
	/// </summary>
	private static GameObject Shot(string aName, EventsDelegatesAndEnums.DamageType aType)
	{
		GameObject obj = EngineHost.CreatePrefab(aName);
		obj.AddComponent<SphereCollider>().isTrigger = true;
		obj.GetComponent<SphereCollider>().radius = 0.2f;
		obj.AddComponent<RNRSoundFX>();
		RNRContactDamage damage = obj.AddComponent<RNRContactDamage>();
		damage.DamageInfo = Damage(obj.transform, aType);
		damage.IsConstantDamage = false;
		damage.IsDamageOnce = true;
		RNRProjectile projectile = obj.AddComponent<RNRProjectile>();
		projectile.MoveSpeed = 6f;
		projectile.MaxLifeTime = 3f;
		return obj;
	}

	/// <summary>
	/// The soul orb that RNRDropInventory spawns (its sprite is picked from GlobalData's drop atlas);
	/// it slides at most 1.2 units from where it drops, within the player's pull of 1.5 around him.
	/// </summary>
	private static GameObject SoulPrefab()
	{
		GameObject obj = EngineHost.CreatePrefab("Soul");
		obj.AddComponent<RNRSoundFX>();
		RNRDropSoul soul = obj.AddComponent<RNRDropSoul>();
		soul.PickupSFX = Build.Sound("SoulPickup");
		soul.MinEjectionForce = 0.5f;
		soul.MaxEjectionForce = 1.2f;
		Build.Add<exSprite>("Sprite", obj);
		return obj;
	}

	/// <summary>
	/// The dragon knight waits north of the entrance until the player crosses the trigger before
	/// it; then it follows him swinging, takes off, and either breathes fire from a tower or slams
	/// down where he stands. Its lightning attack is not built: the launch draws again until it
	/// gets one that is. Killing it sets off explosions and a fade to white; it gives Dragon
	/// Slayer, and Pyrophobia unless fire hurt it.
	/// </summary>
	private static void CastleBoss(RNRLevelData aLevelData)
	{
		aLevelData.IsBossLevel = true;
		RNRDragonBossData data = Build.Add<RNRDragonBossData>("BossData", null);
		data.FlightTop = Point("FlightTop", data.gameObject, 0f, 14f);
		data.SlamTop = Point("SlamTop", data.gameObject, 0f, 12f);
		data.WestTowerLand = Point("WestTowerLand", data.gameObject, -8f, 10f);
		data.EastTowerLand = Point("EastTowerLand", data.gameObject, 8f, 10f);

		GameObject boss = Body("DragonKnight", "Boss", 1.5f);
		boss.AddComponent<RNRLayerElement>();        // the launch takes it off its layer, the slam puts it back
		RNRHealthComponent health = boss.GetComponent<RNRHealthComponent>();
		health.MaxHPNormal = 30;
		health.MaxHPHard = 60;
		health.IsFlashOnDeath = true;
		health.DeathFlashTime = 10.5f;              // removed after its death's explosions (6 s) and fade to white (4 s)
		Build.Add<RNRAmonTrophyChecker>("TrophyChecker", null).Amon = health;
		RNRSpriteEffects effects = boss.AddComponent<RNRSpriteEffects>();
		RNR_BOSS_Dragon_Knight_Anim_Controller anim = DragonSprites(boss);
		RNRAIBehaviorHandler handler = Handler(boss);
		anim.BehaviorHandler = handler;
		GameObject behaviors = handler.BehaviorContainer;

		behaviors.AddComponent<RNRBossActivateBehavior>().Priority = 10;
		RNRDragonKnightFollowPlayer follow = behaviors.AddComponent<RNRDragonKnightFollowPlayer>();
		follow.BossHealth = health;
		follow.Knight = anim.Knight;
		follow.MinSpeed = 40f;
		follow.MaxSpeed = 60f;
		follow.DamageDelays = new[] { 0.2f, 0.4f };
		follow.DamageInfo = Damage(boss.transform);
		follow.MeleeAttackMask = Build.PlayerMask;
		follow.MinLengthThreshold = 3f;
		follow.MaxLengthThreshold = 6f;
		follow.MinDamageThreshold = 5;
		follow.MaxDamageThreshold = 10;
		RNRDragonKnightLaunchBehavior launch = behaviors.AddComponent<RNRDragonKnightLaunchBehavior>();
		launch.PatternIndex = 1;
		launch.Knight = anim.Knight;
		launch.LaunchSpeed = 3f;
		launch.ReachedDistance = 0.5f;

		RNRDragonKnightSlamBehavior slam = behaviors.AddComponent<RNRDragonKnightSlamBehavior>();
		slam.Knight = anim.Knight;
		slam.SpriteEffects = effects;
		slam.RiseSpeed = 100f;
		slam.SlamSpeed = 200f;
		slam.SlamDelay = 1f;
		slam.SlamBeginDistance = 1f;
		slam.PauseLength = 1.5f;
		slam.LightningCrawlerCount = 0;
		slam.SlamParticle = Sprites.Animated("SlamParticle", boss);
		slam.SlamParticle.spanim.defaultAnimation = Sprites.Once(slam.SlamParticle, "DRAG_Slam", 4);
		GameObject explosion = Build.Obj("SlamExplosion", boss);
		explosion.AddComponent<RNRSoundFX>();
		slam.SlamExplosion = explosion.AddComponent<RNRExplosive>();
		slam.SlamExplosion.IsExplodeOnDeath = false;
		slam.SlamExplosion.ExplosionInfo = new RNRExplosionInfo { DamageInfo = Damage(explosion.transform), ObstructionLayers = Build.WallMask };

		RNRDragonKnightBreathBehavior breath = behaviors.AddComponent<RNRDragonKnightBreathBehavior>();
		breath.Animator = anim;
		breath.LandHeight = 3f;
		breath.HoverReachedDistance = 0.5f;
		breath.HoverLength = 2f;
		breath.LandSpeed = 20f;
		breath.BreathEndDelay = 2f;
		breath.BreathProjectile = Shot("FireBreath", EventsDelegatesAndEnums.DamageType.Fire);

		// Its death runs in a handler of its own, which the boss's death leaves on; the handler's
		// actor needs a health of its own.
		GameObject dying = Build.Obj("Death", boss);
		dying.AddComponent<RNRHealthComponent>();
		dying.AddComponent<RNRActor>();
		dying.AddComponent<RNRAIBehaviorHandler>().BehaviorContainer = dying;
		dying.AddComponent<RNRIdleBehavior>();
		RNRBossDeathBehavior death = dying.AddComponent<RNRBossDeathBehavior>();
		death.LevelData = aLevelData;
		death.RollingExplosionPrefab = EngineHost.CreatePrefab("RollingExplosion");

		RNRDragonKnightEventHelper events = anim.Knight.gameObject.AddComponent<RNRDragonKnightEventHelper>();
		events.FollowBehavior = follow;
		events.LaunchBehavior = launch;
		events.BreathBehavior = breath;

		GameObject trigger = Puzzles.Trigger("BossTrigger", new Vector3(0f, 2f, 0f));
		trigger.GetComponent<BoxCollider>().size = new Vector3(12f, 1f, 1f);
		trigger.GetComponent<RNRPlayerTrigger>().IsActivateOnce = true;
		Puzzles.Wire(trigger, "PlayerEnter", behaviors, "ActivateBoss");
		boss.transform.position = new Vector3(0f, 8f, 0f);
	}

	/// <summary>
	/// The dragon's five body sprites and the swing effect under its anim controller, each with the
	/// clips the controller plays; the knight's clips send the events that move the fight on: the
	/// launch ends in flight, the landing stops and starts the breath, the breath fires.
	/// </summary>
	private static RNR_BOSS_Dragon_Knight_Anim_Controller DragonSprites(GameObject aBoss)
	{
		RNR_BOSS_Dragon_Knight_Anim_Controller anim = aBoss.AddComponent<RNR_BOSS_Dragon_Knight_Anim_Controller>();
		anim.Body = Sprites.Animated("Body", aBoss, "DRAG_Body_Breath_Attack", "DRAG_Body_East_Walk", "DRAG_Body_West_Walk", "DRAG_Body_Forward_Walk", "DRAG_Body_Fly", "DRAG_Body_Land", "DRAG_Body_Launch");
		anim.Tail = Sprites.Animated("Tail", aBoss, "DRAG_Butt_Breath_Attack", "DRAG_Butt_Walk", "DRAG_Butt_Fly", "DRAG_Butt_Land", "DRAG_Butt_Launch");
		anim.Knight = Sprites.Animated("Knight", aBoss, "DRAG_Knight_East_Walk", "DRAG_Knight_West_Walk", "DRAG_Knight_Forward_Walk", "DRAG_Knight_Fly", "DRAG_Knight_TridentIn_Attack", "DRAG_Knight_Trident_Attack");
		Sprites.Once(anim.Knight, "DRAG_Knight_Walk_Attack", 6);
		Sprites.Once(anim.Knight, "DRAG_Knight_Launch", 5, (0.5f, "SetFlyState"));
		Sprites.Once(anim.Knight, "DRAG_Knight_Land", 6, (0.3f, "StopLandingMovement"), (0.6f, "BeginBreathAttack"));
		Sprites.Once(anim.Knight, "DRAG_Knight_Breath_Attack", 6, (0.3f, "SpawnFireBreath"));
		string[] wing = { "DRAG_Wing_Breath_Attack", "DRAG_LeftWing_Walk", "DRAG_RightWing_Walk", "DRAG_Wing_Fly", "DRAG_Wing_Land", "DRAG_Wing_Launch" };
		anim.WingLeft = Sprites.Animated("WingLeft", aBoss, wing);
		anim.WingRight = Sprites.Animated("WingRight", aBoss, wing);
		anim.SwingEffect = Sprites.Animated("SwingEffect", aBoss);
		anim.SwingEffect.spanim.defaultAnimation = Sprites.Once(anim.SwingEffect, "DRAG_Swing", 3);
		anim.Sprite = anim.Body;

		string[] states = { "Idle", "Walk", "Walk Attack", "Launch", "Fly", "Lightning In", "Lightning", "Slam", "Land", "Fire Breath", "Death" };
		anim.AnimationStates = new RNRAnimationState[states.Length];
		for (int i = 0; i < states.Length; i++)
			anim.AnimationStates[i] = new RNRAnimationState { Name = states[i] };
		anim.CurrentState = anim.AnimationStates[0];
		return anim;
	}

	private static Transform Point(string aName, GameObject aParent, float aX, float aY)
	{
		Transform point = Build.Obj(aName, aParent).transform;
		point.position = new Vector3(aX, aY, 0f);
		return point;
	}
}
