/*
 * Checks that starting the game opens the main menu, that choosing Play Game opens the save slots,
 * and that a PS4-only object is deactivated while one with the default platform stays active.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartOpensMainMenuAndPlayGameOpensSaveSlots()
	{
		Game.Start();
		Assert.Equal("MainMenu", Game.Panel.PanelName);
		Assert.Contains("Play Game", Program.Look());

		Game.Choose("Play Game");
		Assert.Equal("SaveSlots", Game.Panel.PanelName);
	}

	[Fact]
	public void APlatformDependentObjectStaysOnlyOnItsPlatform()
	{
		Game.Start();
		RNRPlatformDependentActivation pc = Build.Add<RNRPlatformDependentActivation>("PCOnly", null);
		RNRPlatformDependentActivation console = Build.Add<RNRPlatformDependentActivation>("PS4Only", null);
		console.Platform = EventsDelegatesAndEnums.RNRPlatform.PS4;
		// One frame gives both components a chance to act before their active state is read.
		Game.Frames(1);
		Assert.True(pc.gameObject.activeSelf);
		Assert.False(console.gameObject.activeSelf);
	}
}
