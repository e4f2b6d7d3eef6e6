/*
 * Tests the player of a new game: walking and facing, abilities and items used by key, damage and
 * death with respawn at the checkpoint, status effects wearing off or ending, and the autosave
 * that a zone change makes. Most tests hold or press keys through Game and step frames, then read
 * the player, its inventory or the UI. Damage builds a hit aimed at "Player" with no damager,
 * which tests pass to TakeDamage.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	private static RNRDamageInfo Damage(int aAmount, EventsDelegatesAndEnums.DamageType aType = EventsDelegatesAndEnums.DamageType.Normal)
	{
		// FreezeLength 1 decides how long the ice hit in SlowAndFreezeWearOffWithTime keeps the
		// player frozen.
		return new RNRDamageInfo { StaticDamageNormal = aAmount, DamageType = aType, FreezeLength = 1f, Targets = { "Player" } };
	}

	[Fact]
	public void NewGameArrivesInTheFirstZoneWithThePlayerAtTheEntranceOnTheGround()
	{
		RNRPlayer player = Game.NewGame();

		// Only x is compared with the entrance; the text below gives the full start state.
		Assert.Equal(RNRLevelData.ActiveLevelData.Entrances[0].Transform.position.x, player.transform.position.x);
		Assert.Equal(PlayerSetup.GroundLayer, player.CurrentLayer.Name);
		// A new game starts at the origin with 10 of 10 health, 10 mana and no souls.
		Assert.Contains("player: position (0.0, 0.0, 0.0), health 10/10, mana 10, souls 0", Program.Look());
	}

	[Fact]
	public void HoldingAMoveKeyMovesThePlayerThatWayAndTurnsItToFaceIt()
	{
		RNRPlayer player = Game.NewGame();

		Game.Hold(KeyCode.D, 30);

		Assert.True(player.transform.position.x > 0.5f);
		// Walking east leaves y unchanged to three decimals.
		Assert.Equal(0f, player.transform.position.y, 3);
		Assert.Equal(EventsDelegatesAndEnums.ComplexDirection.East, player.ComplexFacingDirection);
		Assert.Equal("Walk", player.CurrentAnimationState.Name);

		Game.Hold(KeyCode.A, 60);                  // back across the point where he arrived
		// Twice the time west carries the player past the origin to below −0.5.
		Assert.True(player.transform.position.x < -0.5f);
		Assert.Equal(EventsDelegatesAndEnums.ComplexDirection.West, player.ComplexFacingDirection);
	}

	[Fact]
	public void ActorFacingFollowsTheMoveVectorUnlessAFacingIsForced()
	{
		RNRActor actor = Game.NewGame().Actor;

		actor.Move(new Vector3(-1f, 2f, 0f));
		// (−1, 2) is mostly north, so the eight-way facing is NorthWest and the four-way facing
		// North.
		Assert.Equal(EventsDelegatesAndEnums.ComplexDirection.NorthWest, actor.ComplexFacingDirection);
		Assert.Equal(EventsDelegatesAndEnums.CardinalDirection.North, actor.CardinalFacingDirection);

		actor.ForceSetFacingDirection(Vector3.down);
		actor.Move(Vector3.right);
		// A forced facing outlasts a move east, while the move direction still records East.
		Assert.Equal(EventsDelegatesAndEnums.ComplexDirection.South, actor.ComplexFacingDirection);
		Assert.Equal(EventsDelegatesAndEnums.ComplexDirection.East, actor.ComplexMoveDirection);
	}

	[Fact]
	public void FireballSpawnsAProjectileAndIsRefusedWithoutMana()
	{
		RNRPlayer player = Game.NewGame();
		player.Inventory.AddItem("Fireball", 1, false);
		int before = RNRProjectile.Projectiles.Count;

		Game.Hold(KeyCode.Mouse0, 3);
		Assert.Equal(before + 1, RNRProjectile.Projectiles.Count);
		// The newest projectile is the one just fired, tagged "FireBall".
		Assert.Equal("FireBall", RNRProjectile.Projectiles.Last().tag);

		Game.Frames(60);
		// Spends all mana, so the next use must be refused.
		player.SpendMana(player.Mana);
		Assert.False(player.Inventory.SlotAItem.CanBeUsed());
		Game.Hold(KeyCode.Mouse0, 3);
		Assert.False(player.Inventory.IsSlotAUse);
		// No new projectile was spawned after the first.
		Assert.Equal(before + 1, RNRProjectile.Projectiles.Count);
	}

	[Fact]
	public void AHeldSpellDrainsManaWhileItLoops()
	{
		RNRPlayer player = Game.NewGame();
		INVSpell ritual = (INVSpell)player.Inventory.AddItem("Chaos Ritual", 1, false);

		Game.Hold(KeyCode.Mouse1, 60);
		// Mana must fall below 10 minus the start cost, so more was spent while the spell was
		// held.
		Assert.True(player.Mana < 10 - ritual.StartManaCost);
	}

	[Fact]
	public void ShieldIsUpWhileInteractIsHeld()
	{
		RNRPlayer player = Game.NewGame();

		EngineHost.SetKey(KeyCode.Space, true);
		Game.Frames(2);
		// The shield exists as long as Space is held.
		Assert.NotNull(player.Shield);
		Game.Hold(KeyCode.Space, 1);
		// Hold releases Space and runs 2 more frames, after which the shield is destroyed.
		Assert.True(player.Shield == null);
	}

	[Fact]
	public void AConsumableChosenByHotkeyIsUsedUpAndHeals()
	{
		RNRPlayer player = Game.NewGame();
		player.Inventory.AddItem("Faerie Wing", 1, false);
		INVConsumable potion = (INVConsumable)player.Inventory.AddItem("Blood of the Innocent", 2, false);
		// 4 damage takes 10 health down to 6.
		player.TakeDamage(Damage(4));

		// With the Faerie Wing added first, the potion is the item that key 2 puts into slot B.
		Game.Press(KeyCode.Alpha2);
		Assert.Same(potion, player.Inventory.SlotBItem);
		Game.Hold(KeyCode.Mouse1, 3);

		Assert.Equal(1, potion.Count);
		Assert.Equal(10, player.Health);
		// The second hotkey's label shows the single potion left.
		Assert.Equal("1", GlobalData.UIManager.InventoryUI.HotKeyButtons[1].CountLabel.text);
	}

	[Fact]
	public void AnEssenceBuffsItsAbilityAndShowsItsStatusIcon()
	{
		RNRPlayer player = Game.NewGame();
		INVFireball fireball = (INVFireball)player.Inventory.AddItem("Fireball", 1, false);
		INVEssenceOfFire essence = (INVEssenceOfFire)player.Inventory.AddItem("Essence of Fire", 1, false);

		// Mouse1 uses the item in slot B, which these assertions show is the essence.
		Game.Hold(KeyCode.Mouse1, 3);

		Assert.Equal(essence.FireballBuffCount, fireball.EssenceBuffCount);
		Assert.Contains(GlobalData.UIManager.StatusEffectsUI.ListParent.GetComponentsInChildren<Transform>(), aIcon => aIcon.name == "STATUS_Fire");
	}

	[Fact]
	public void DamageLowersHealthAndTheBarAndDeathRespawnsAtTheCheckpointWithFullHealth()
	{
		RNRPlayer player = Game.NewGame();
		EngineHost.SetKey(KeyCode.D, true);
		Game.FramesUntil(() => RNRLevelData.ActiveLevelData.CheckpointHandler.RespawnPoint != null);
		Game.Hold(KeyCode.D, 20);
		Transform respawnPoint = RNRLevelData.ActiveLevelData.CheckpointHandler.RespawnPoint;
		Assert.True(player.transform.position.x > respawnPoint.position.x);
		// The bar height follows 9 + 6 × (health − 1): 63 at 10 health, 45 at 7.
		Assert.Equal(9f + 9 * 6f, GlobalData.UIManager.VitalBar.HealthFill.height);

		player.HealthComponent.TakeDamage(Damage(3));
		Assert.Equal(7, player.Health);
		Assert.Equal(9f + 6 * 6f, GlobalData.UIManager.VitalBar.HealthFill.height);

		// 70 frames for the first hit's invincibility to end, so the lethal hit lands.
		Game.Frames(70);
		player.HealthComponent.TakeDamage(Damage(20));
		Assert.True(player.IsDying);
		// Waits for the death to finish and the player to stand idle again.
		Game.FramesUntil(() => !player.IsDying && player.CurrentAnimationState.Name == "Idle");

		Assert.Equal(respawnPoint.position.x, player.transform.position.x);
		Assert.Equal(player.MaxHealth, player.Health);
	}

	[Fact]
	public void SlowAndFreezeWearOffWithTime()
	{
		RNRPlayer player = Game.NewGame();

		player.StatusEffects.ApplySlow();
		Assert.Equal(player.StatusEffects.SlowMod, player.Motor.SpeedDamping);
		// The effect length in seconds at 60 frames per second, plus 10 frames.
		Game.Frames((int)(player.StatusEffects.EffectLength * 60f) + 10);
		Assert.Equal(1f, player.Motor.SpeedDamping);

		// Ice damage equal to all the freeze points freezes the player at once.
		player.HealthComponent.TakeDamage(Damage(player.HealthComponent.FreezeHP, EventsDelegatesAndEnums.DamageType.Ice));
		Assert.True(player.IsStunnedOrFrozen);
		Game.Hold(KeyCode.D, 30);
		// Frozen, the player stays at x 0 despite holding D.
		Assert.Equal(0f, player.transform.position.x);
		Game.Frames(60);
		// After 92 frames in all, more than the one-second FreezeLength, the freeze is over.
		Assert.False(player.IsStunnedOrFrozen);
	}

	[Fact]
	public void EndingStatusEffectsOrDyingTakesBackTheirSlowSoulBonusBuffAndIcons()
	{
		RNRPlayer player = Game.NewGame();
		RNRStatusEffectHandler effects = player.StatusEffects;
		effects.ApplySlow();
		effects.ApplySoulBonus();
		effects.ApplyAbilityBuff();
		effects.ApplyDOT();
		Game.Frames(2);

		// Ending the effects undoes the slow and the buff and removes every status icon.
		effects.EndStatusEffects();
		Game.Frames(1);
		Assert.Equal(1f, player.Motor.SpeedDamping);
		Assert.Equal(0, effects.AbilityBuffs);
		Assert.Empty(GlobalData.UIManager.StatusEffectsUI.ListParent.GetComponentsInChildren<Transform>().Where(aIcon => aIcon.name.StartsWith("STATUS_")));
		player.GainSouls(1);
		// The soul bonus is gone too, so gaining 1 soul gives exactly 1.
		Assert.Equal(1, player.Inventory.SoulCount);

		effects.ApplySlow();
		Game.Frames(70);                           // past the invincibility of the damage over time's hit
		player.HealthComponent.TakeDamage(Damage(20));
		Assert.True(player.IsDying);
		// Dying also undoes a slow that is still running.
		Assert.Equal(1f, player.Motor.SpeedDamping);
	}

	[Fact]
	public void AZoneChangeAutosavesAndTheSaveLoadsBackAfterARestart()
	{
		RNRPlayer player = Game.NewGame();
		player.Inventory.AddItem("Fireball", 1, false);
		player.GainSouls(7);
		// Changing zones writes the autosave to slot 1.
		RNRGameManager.LoadLevel("WM_Field", "Start");
		Game.FramesUntil(() => Application.loadedLevelName == "WM_Field");

		// Passing true keeps the prefs folder, so the restarted game still finds the save.
		Game.Start(true);
		Game.Choose("Play Game");
		// Slot 1 no longer offers a new game, since the save exists.
		Assert.DoesNotContain("Slot 1 | New Game", Program.Look());
		Game.Choose("Slot 1");
		Game.FramesUntil(() => Application.loadedLevelName == "WM_Field" && GlobalData.Player != null);

		Assert.Equal(7, GlobalData.Player.Inventory.SoulCount);
		// The loaded save keeps the souls and the equipped Fireball.
		Assert.Equal("Fireball", GlobalData.Player.Inventory.SlotAItem.Name);
	}
}
