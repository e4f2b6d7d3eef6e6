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
}
