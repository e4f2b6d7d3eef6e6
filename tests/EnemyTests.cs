/*
 * Exercises enemy and boss behaviour through the Game helper, which either loads a save that puts
 * the player at a zone's entrance or starts a bare engine. Each test finds an actor by name and
 * then damages it in one of two ways: directly through an RNRDamageInfo, or by holding keys so the
 * player's equipped ability fires. It then steps frames and asserts on hit points, current
 * behaviour, dropped souls, Steam stats and stored achievements. The constructor sends Console
 * output into a buffer, and Dispose restores it and fails the test if anything printed contained
 * "Exception". Call EnterZone or LockOnToGrunt before Hit, Use or Watch, since those act on the
 * actor it returns. Call Achievements before the events whose achievements should be caught.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// The enemies of WM_Field and the dragon knight of DUN_Castle_Boss, reached through a save. Every
/// test also fails on an exception printed while it runs.
/// </summary>
public class EnemyTests : IDisposable
{
	/// <summary>
	/// Collects everything printed while one test runs; Dispose searches it afterwards.
	/// </summary>
	private readonly StringWriter _output = new StringWriter();
	/// <summary>
	/// Console.Out as it was before this instance redirected it, so Dispose can give it back and
	/// later tests print normally.
	/// </summary>
	private readonly TextWriter _console = Console.Out;

	public EnemyTests()
	{
		// xUnit builds a new instance for every test, so this redirect and the check in Dispose
		// bracket exactly one test.
		Console.SetOut(_output);
	}

	public void Dispose()
	{
		// Restores first, so a failing assertion on the next line still leaves Console pointing at
		// the real writer.
		Console.SetOut(_console);
		// A plain substring match, so any printed line containing the word fails the test, not
		// only thrown exceptions.
		Assert.DoesNotContain("Exception", _output.ToString());
	}

	/// <summary>
	/// Loads slot 1's save, which stands at aZone's entrance, and returns the named actor there.
	/// </summary>
	private static RNRActor EnterZone(string aZone, string aActor)
	{
		// Health 20 of 20 is the baseline that later checks such as Health < 20 read as "hurt";
		// LastExit "Start" selects the entrance the player appears at.
		Game.LoadSave(new RNRGameSave { CurrentZoneName = aZone, LastExit = "Start", Health = 20, MaxHealth = 20 });
		// Lets the loaded zone run 30 more frames after input is allowed before the actors are
		// searched.
		Game.Frames(30);
		// Returns null when no actor has that name, and the first match if several do.
		return RNRActor.Actors.Find(aOther => aOther.name == aActor);
	}

	/// <summary>
	/// The names of the achievements that Steam stores from now on, none unlocked yet.
	/// </summary>
	private static List<string> Achievements()
	{
		// Passing true also clears unlocked achievements, so any store reported after this counts
		// as a new unlock.
		SteamUserStats.ResetAllStats(true);
		List<string> achievements = new List<string>();
		// Each stored achievement appends its name, so a name stored twice appears twice in the
		// list the tests compare.
		Callback<UserAchievementStored_t>.Create(aStored => achievements.Add(aStored.m_rgchAchievementName));
		return achievements;
	}

	/// <summary>
	/// A blow like the player's attacks deal, to enemies and bosses.
	/// </summary>
	private static bool Hit(RNRActor aActor, int aDamage, EventsDelegatesAndEnums.DamageType aType = EventsDelegatesAndEnums.DamageType.Normal)
	{
		// The player is the damager, so the hit is attributed to the player as his attacks are.
		RNRDamageInfo blow = new RNRDamageInfo { Damager = GlobalData.Player.transform, StaticDamageNormal = aDamage, DamageType = aType };
		// Lists both target kinds so the same blow lands on grunts and on the boss.
		blow.Targets.AddRange(new[] { "Enemy", "Boss" });
		// True when the blow landed; the kill test asserts this for both of its hits.
		return blow.DamageObject(aActor.gameObject);
	}

	/// <summary>
	/// Runs aFrames frames; returns the kinds of behaviour that aActor ran meanwhile.
	/// </summary>
	private static HashSet<Type> Watch(RNRActor aActor, int aFrames)
	{
		// A set keeps only which behaviour types occurred, not their order or how long each
		// lasted.
		HashSet<Type> seen = new HashSet<Type>();
		for (int i = 0; i < aFrames; i++)
		{
			Game.Frames(1);
			// Sampled once after each frame, so a behaviour that begins and ends within one frame
			// is not recorded.
			seen.Add(aActor.CurrentBehavior.GetType());
		}
		return seen;
	}

	private static float Distance(Component a, Component b)
	{
		// Converting to Vector2 drops z, so only the distance in the plane of the map counts.
		return Vector2.Distance(a.transform.position, b.transform.position);
	}

	/// <summary>
	/// The field's grunt, its AI off, with the player just west of it locked on to it and holding
	/// aAbility, equipped by aKey.
	/// </summary>
	private static RNRActor LockOnToGrunt(string aAbility, KeyCode aKey)
	{
		RNRActor grunt = EnterZone(Enemies.FieldZone, "Grunt");
		// With its AI off the grunt stays where it spawned, so the lock-on and the hits below
		// always have it in range.
		grunt.GetComponent<RNRAIBehaviorHandler>().enabled = false;
		GlobalData.Player.Inventory.AddItem(aAbility, 1, false);
		// The key equips the new ability into slot A, which Use triggers with Mouse0.
		Game.Press(aKey);
		// Places the player 1.2 units west and 0.5 south of the grunt, near enough to lock on.
		GlobalData.Player.transform.position = grunt.transform.position + new Vector3(-1.2f, -0.5f, 0f);
		// LeftShift is left held for the rest of the test, so the lock-on is kept during every
		// later Use.
		EngineHost.SetKey(KeyCode.LeftShift, true);
		Game.Frames(5);
		Assert.Equal(grunt.GetComponent<RNRTargetable>(), GlobalData.Player.TargetHandler.CurrentTarget);
		return grunt;
	}

	/// <summary>
	/// Uses slot A for 20 frames, then waits 10.
	/// </summary>
	private static void Use()
	{
		// With Hold's own 2 trailing frames, one Use lasts 32 frames in all.
		Game.Hold(KeyCode.Mouse0, 20);
		Game.Frames(10);
	}

	[Theory]
	[InlineData("Black Blade", KeyCode.F2)]
	[InlineData("Lightning", KeyCode.F3)]
	public void BladeAndLightningLowerTheGruntsHealthUntilItDiesAndDropsItsSouls(string aAbility, KeyCode aKey)
	{
		RNRActor grunt = LockOnToGrunt(aAbility, aKey);
		Use();
		// The grunt starts with 6 hit points (compare the kill test, where 6 − 4 leaves 2), so one
		// use must have hurt it.
		Assert.True(grunt.HitPoints < 6);
		// The loop stops early once the grunt is destroyed; Unity's equality makes a destroyed
		// object compare equal to null.
		for (int i = 0; i < 10 && grunt != null; i++)
			Use();
		Assert.True(grunt == null);
		// Gives the dropped souls 200 frames to reach the player before they are counted.
		Game.Frames(200);
		// The grunt's drop is seven souls, the same count the kill test sees.
		Assert.Equal(7, GlobalData.Player.Inventory.SoulCount);
	}

	[Fact]
	public void ABuffedBladeSwingThatStealsManaSpendsOneEssenceCharge()
	{
		LockOnToGrunt("Black Blade", KeyCode.F2);
		INVAbility blade = (INVAbility)GlobalData.Player.Inventory.GetItem("Black Blade");
		// Starting from 2, one spent charge leaves 1, which tells one spend apart from none or
		// two.
		blade.EssenceBuffCount = 2;
		Use();
		Assert.Equal(1, blade.EssenceBuffCount);
	}

	[Fact]
	public void IceShotFreezesTheGruntAfterEnoughHitsSpendingManaOnEachHit()
	{
		RNRActor grunt = LockOnToGrunt("Ice Shot", KeyCode.F4);
		RNRPlayer player = GlobalData.Player;
		Use();
		Assert.Equal(6, grunt.HitPoints);          // taken by its freeze points
		// Mana reads 9 after the single shot.
		Assert.Equal(9, player.Mana);
		Assert.False(grunt.IsFrozen);
		// Up to five more shots, stopping as soon as the grunt freezes.
		for (int i = 0; i < 5 && !grunt.IsFrozen; i++)
			Use();
		Assert.True(grunt.IsFrozen);
		for (int i = 0; i < 10 && grunt != null; i++)
			Use();
		Assert.True(grunt == null);
		// Checked without waiting, so the soul drops still exist and have not yet reached the
		// player.
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(RNRDropSoul)));
	}

	[Fact]
	public void GruntWandersUntilThePlayerComesNearThenChasesHimAndItsSwingHurts()
	{
		RNRActor grunt = EnterZone(Enemies.FieldZone, "Grunt");
		RNRPlayer player = GlobalData.Player;
		UnityEngine.Object.Destroy(grunt.GetComponent<RNRContactDamage>());   // only the swing hurts
		// 120 frames with the player far away: the grunt should wander and never start chasing.
		HashSet<Type> seen = Watch(grunt, 120);
		Assert.Contains(typeof(RNRWanderBehavior), seen);
		Assert.DoesNotContain(typeof(RNRChasePlayerBehavior), seen);
		// The grunt stays within 4 units of (8, 0) but is not standing exactly on that point.
		Assert.InRange(Vector2.Distance(grunt.transform.position, new Vector2(8f, 0f)), 0.1f, 4f);

		EngineHost.SetKey(KeyCode.D, true);        // the player walks east until the grunt notices him
		// At most 300 frames of walking; the loop stops on the first frame the grunt chases.
		for (int i = 0; i < 300 && !(grunt.CurrentBehavior is RNRChasePlayerBehavior); i++)
			Game.Frames(1);
		// The player stops, so the gap closed over the next 30 frames is due to the grunt alone.
		EngineHost.SetKey(KeyCode.D, false);
		Assert.IsType<RNRChasePlayerBehavior>(grunt.CurrentBehavior);
		float distance = Distance(grunt, player);
		Game.Frames(30);
		// The grunt must close the gap by more than one unit in 30 frames.
		Assert.True(Distance(grunt, player) < distance - 1f);

		// Throws if the player is not hurt within 120 frames.
		Game.FramesUntil(() => player.Health < 20, 120);
		Assert.IsType<RNRMeleeAttackPlayerBehavior>(grunt.CurrentBehavior);
	}

	[Fact]
	public void KilledEnemyDropsItsSoulsAndCountsTheKillForLordOfDeath()
	{
		List<string> achievements = Achievements();
		RNRActor grunt = EnterZone(Enemies.FieldZone, "Grunt");
		RNRPlayer player = GlobalData.Player;
		int threshold = RNRAchievementHandler.TotalEnemiesAchievementValue;
		// Lowered to 1 so the single kill below unlocks the achievement; the finally puts it back
		// even if an assertion throws.
		RNRAchievementHandler.TotalEnemiesAchievementValue = 1;
		try
		{
			Assert.True(Hit(grunt, 4));
			// 6 − 4 = 2.
			Assert.Equal(2, grunt.HitPoints);
			// A hit that does not kill unlocks nothing.
			Assert.Empty(achievements);
			// Moves the player so that his visual centre sits on the grunt, where its souls will
			// fall.
			player.transform.position += grunt.transform.position - player.VisualCenter.position;
			// 4 more on 2 hit points kills it.
			Assert.True(Hit(grunt, 4));
			// Gives the death and the soul pickup 200 frames to finish.
			Game.Frames(200);
		}
		finally { RNRAchievementHandler.TotalEnemiesAchievementValue = threshold; }

		Assert.True(grunt == null);
		Assert.Equal(1, GlobalData.Instance.ActiveSaveData.EnemiesKilled);
		// The kill is counted both in the active save and in Steam's "Kills" stat.
		SteamUserStats.GetStat("Kills", out int steamKills);
		Assert.Equal(1, steamKills);
		Assert.Contains("Lord of Death", achievements);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(RNRDropSoul)));
		Assert.Equal(7, player.Inventory.SoulCount);   // drawn to the player, who stands where it fell
	}

	[Fact]
	public void DragonKnightWakesWhenThePlayerStepsUpShowsItsBarAttacksAndDiesForDragonSlayer()
	{
		List<string> achievements = Achievements();
		RNRActor boss = EnterZone(Enemies.BossZone, "DragonKnight");
		RNRBossHealthBar bar = GlobalData.UIManager.BossHealthBar;
		// The boss waits in its activation behaviour with the bar hidden until the player steps
		// up.
		Assert.IsType<RNRBossActivateBehavior>(boss.CurrentBehavior);
		Assert.False(bar.BarFill.enabled);
		Hit(boss, 5);
		Assert.Equal(30, boss.HitPoints);          // not damageable before the fight

		// Walking north for 45 frames, then waiting 45 more, gives the fight time to start.
		EngineHost.SetKey(KeyCode.W, true);        // into the trigger before the boss
		Game.Frames(45);
		EngineHost.SetKey(KeyCode.W, false);
		Game.Frames(45);
		Assert.IsType<RNRDragonKnightFollowPlayer>(boss.CurrentBehavior);
		Assert.True(bar.BarFill.enabled);
		// Removing contact damage means the hurt awaited next must come from the boss's attack.
		UnityEngine.Object.Destroy(boss.GetComponent<RNRContactDamage>());    // only the swing hurts while it follows
		Game.FramesUntil(() => GlobalData.Player.Health < 20, 400);
		// Still following when the player is first hurt, so the attack happened during that
		// behaviour.
		Assert.IsType<RNRDragonKnightFollowPlayer>(boss.CurrentBehavior);

		// 900 frames must include both the launch and the slam behaviours.
		HashSet<Type> seen = Watch(boss, 900);
		Assert.Contains(typeof(RNRDragonKnightLaunchBehavior), seen);
		Assert.Contains(typeof(RNRDragonKnightSlamBehavior), seen);

		// 10 of 30 hit points gone leaves 20 of 30; the bar's x-scale should then be about 0.666,
		// compared to two decimals.
		Hit(boss, 10, EventsDelegatesAndEnums.DamageType.Fire);
		Assert.Equal(0.666f, bar.BarFill.scale.x, 2);
		// The remaining 20 brings it to 0, which hides the bar.
		Hit(boss, 20);
		Assert.False(bar.BarFill.enabled);
		// Waits up to FramesUntil's default of 1200 frames.
		Game.FramesUntil(() => boss == null);      // its explosions, then the fade to white
		// Exactly 25 explosions; Unity names instantiated copies with the suffix "(Clone)", which
		// the filter relies on.
		Assert.Equal(25, Array.FindAll(UnityEngine.Object.FindObjectsOfType<GameObject>(), aObj => aObj.name == "RollingExplosion(Clone)").Length);
		// The fade plane must be mostly opaque, its alpha above 0.8.
		Assert.True(GlobalData.UIManager.FadePlane.renderer.material.GetColor("_Color").a > 0.8f);
		Assert.Equal(new[] { "Dragon Slayer" }, achievements);   // not Pyrophobia: fire hurt it
	}

	[Fact]
	public void AFaerieDragonTurnsToAnotherDirectionAtEachChange()
	{
		// The grunt only hosts the fly behaviour; its own AI is off so that only Perform below
		// drives the behaviour.
		RNRActor grunt = EnterZone(Enemies.FieldZone, "Grunt");
		RNRAIBehaviorHandler ai = grunt.GetComponent<RNRAIBehaviorHandler>();
		ai.enabled = false;
		GameObject art = Build.Obj("DragonArt", grunt.gameObject);
		art.SetActive(false);
		RNR_MON_Faerie_Dragon_Anim_Controller anim = art.AddComponent<RNR_MON_Faerie_Dragon_Anim_Controller>();
		// The seven turn animations, one for each change of heading from up, sideways or down.
		anim.Sprite = Sprites.Animated("Sprite", art, "FD_FlyUp_TurnSide", "FD_FlyUp_TurnDown", "FD_FlySide_TurnAround",
			"FD_FlySide_TurnUp", "FD_FlySide_TurnDown", "FD_FlyDown_TurnUp", "FD_FlyDown_TurnSideways");
		RNRFaerieDragonFlyBehavior fly = ai.RegisterBehavior<RNRFaerieDragonFlyBehavior>();
		fly.AnimController = anim;
		// Fixes every flight leg at 0.05, so within 150 frames the direction changes many times.
		fly.MinFlyLength = fly.MaxFlyLength = 0.05f;

		int turns = 0;
		for (int i = 0; i < 150; i++)
		{
			Game.Frames(1);
			// The heading before Perform, used to count whether this call turned the dragon.
			EventsDelegatesAndEnums.CardinalDirection heading = fly._currentDirection;
			fly.Perform();
			// After every call the current direction must differ from the previous one, so it
			// never turns back to the heading it just left.
			Assert.NotEqual(fly._previousDirection, fly._currentDirection);
			if (fly._currentDirection != heading)
				turns++;
		}
		// Of 150 calls, more than 30 must have changed the heading.
		Assert.True(turns > 30);
	}

	[Fact]
	public void ABouncingLaserStopsAtItsLastBounce()
	{
		// A bare engine with no save and no zone; every object below is built by hand.
		Game.Start();
		GameObject wall = Build.Obj("Wall");
		// The wall sits at x 1.5 with a box collider, giving each bounce something to hit.
		wall.transform.position = new Vector3(1.5f, 0f, 0f);
		BoxCollider wallCollider = wall.AddComponent<BoxCollider>();
		GameObject laserPrefab = EngineHost.CreatePrefab("Laser");
		laserPrefab.AddComponent<BoxCollider>();
		RNRBouncingLaserHandler handler = Build.Add<RNRBouncingLaserHandler>("Handler", null);
		handler.TravellingLaserPrefab = laserPrefab;
		GameObject laserObject = Build.Obj("Travelling");
		laserObject.SetActive(false);
		RNRTravellingLaser laser = laserObject.AddComponent<RNRTravellingLaser>();
		// One frame lets the new components start before the first bounce.
		Game.Frames(1);

		// Every bounce before the last returns true and leaves the handler in place.
		for (int i = 0; i < handler.MaxBounces - 1; i++)
			Assert.True(handler.BounceLaser(laser, wallCollider));
		Game.Frames(1);
		Assert.True(handler != null);
		// The last bounce still returns true.
		Assert.True(handler.BounceLaser(laser, wallCollider));
		Game.Frames(1);
		// By the following frame the handler has destroyed itself, so the Unity object compares
		// equal to null.
		Assert.True(handler == null);
	}

	[Fact]
	public void ABossBladeDealsItsOwnDamage()
	{
		RNRActor grunt = EnterZone(Enemies.FieldZone, "Grunt");
		grunt.GetComponent<RNRAIBehaviorHandler>().enabled = false;
		// Without contact damage, only the blade's swing can hurt the player.
		UnityEngine.Object.Destroy(grunt.GetComponent<RNRContactDamage>());
		RNRPlayer player = GlobalData.Player;
		Game.Frames(30);
		// 0.8 units west of the grunt, inside the reach of a swing to the left.
		player.transform.position = grunt.transform.position + new Vector3(-0.8f, 0f, 0f);

		RNRBlackBlade blade = ((GameObject)UnityEngine.Object.Instantiate(GlobalData.Instance.ItemData.BlackBlade.UsePrefab)).GetComponent<RNRBlackBlade>();
		// Turns the player's blade into an enemy's: owned by the grunt, touching only the player's
		// layers and hurting only "Player".
		blade.IsPlayerBlade = false;
		blade.Owner = grunt;
		blade.ContactLayers = Build.PlayerMask;
		blade.ContactDamage.DamageInfo = new RNRDamageInfo { Damager = grunt.transform, StaticDamageNormal = 4, Targets = { "Player" } };
		blade.RequestSwing(Vector3.left);
		Game.Frames(30);
		// 20 − 4 = 16, so the blade dealt its own 4 points.
		Assert.Equal(16, player.Health);
	}

	[Fact]
	public void EnemyHealthIgnoresImmuneTypesAndHitsWhileInvincibleAndDiesOnceAtZero()
	{
		RNRActor grunt = EnterZone(Enemies.FieldZone, "Grunt");
		RNRHealthComponent health = grunt.HealthComponent;
		int killed = 0;
		health.Killed += () => killed++;
		health.IsFireImmune = true;
		// Each hit that lands makes the grunt ignore further hits for 0.5 s.
		health.InvincibleOnHit = true;
		health.InvincibilityLength = 0.5f;

		// It is immune to fire, so the 3 points are ignored and it keeps all 6.
		Hit(grunt, 3, EventsDelegatesAndEnums.DamageType.Fire);
		Assert.Equal(6, grunt.HitPoints);
		// 6 − 2 = 4, and this hit starts the invincibility.
		Hit(grunt, 2);
		Assert.Equal(4, grunt.HitPoints);
		Hit(grunt, 2);
		Assert.Equal(4, grunt.HitPoints);          // still invincible from the last hit
		// 40 frames outlast the 0.5 s of invincibility.
		Game.Frames(40);
		Hit(grunt, 9);
		// 9 on 4 hit points stops at 0 instead of going below it.
		Assert.Equal(0, grunt.HitPoints);
		Hit(grunt, 1);
		// The extra hit at zero does not raise Killed a second time.
		Assert.Equal(1, killed);
		Vector3 diedAt = grunt.transform.position;
		Game.Frames(10);
		// The body stays where it died during the first 10 frames of its death.
		Assert.Equal(diedAt, grunt.transform.position);
		Game.Frames(30);                           // its death animation ends
		Assert.True(grunt == null);
	}

	[Fact]
	public void IceFillsAnEnemysFreezePointsThenFreezesItsAIUntilItThaws()
	{
		RNRActor grunt = EnterZone(Enemies.FieldZone, "Grunt");
		RNRAIBehaviorHandler ai = grunt.GetComponent<RNRAIBehaviorHandler>();
		// Both ice hits of 2 are first spent on freeze points.
		Hit(grunt, 2, EventsDelegatesAndEnums.DamageType.Ice);
		Assert.Equal(6, grunt.HitPoints);          // taken by its 3 freeze points
		Assert.False(grunt.IsFrozen);
		Hit(grunt, 2, EventsDelegatesAndEnums.DamageType.Ice);
		Assert.True(grunt.IsFrozen);
		// The second hit uses the last freeze point, freezing the grunt, and the remaining 1 point
		// leaves it 5 hit points.
		Assert.Equal(5, grunt.HitPoints);
		Assert.False(ai.enabled);

		// After 20 frames, the position is recorded and must barely change over the next 40.
		Game.Frames(20);
		Vector3 frozenAt = grunt.transform.position;
		Game.Frames(40);
		Assert.True(Vector2.Distance(frozenAt, grunt.transform.position) < 0.1f);
		Game.Frames(40);                           // 1.5 s after the freeze
		Assert.False(grunt.IsFrozen);
		Assert.True(ai.enabled);
		// Thawing refills the freeze points to 3.
		Assert.Equal(3, grunt.HealthComponent.FreezeHP);
	}
}
