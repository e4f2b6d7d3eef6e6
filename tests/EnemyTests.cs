using System;
using System.IO;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// Loads slot 1's save, placed at aZone's entrance; returns what was printed meanwhile.
	/// </summary>
	private static string EnterZone(string aZone)
	{
		Game.Start();
		RNRSaveDataHandler.CopyDataToSlot(new RNRGameSave { CurrentZoneName = aZone, LastExit = "Start", Health = 10, MaxHealth = 10 }, 1);
		Game.Start(true);
		StringWriter output = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(output);
		try
		{
			Game.Choose("Play Game");
			Game.Press(KeyCode.Return);
			Game.Frames(60);
		}
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	[Fact]
	public void Scratch()
	{
		string output = EnterZone(Enemies.BossZone);
		Console.WriteLine(output);
		RNRActor g = RNRActor.Actors.Find(a => a.name == "DragonKnight");
		RNRPlayer p = GlobalData.Player;
		Console.WriteLine("bar " + GlobalData.UIManager.BossHealthBar + " " + g.CurrentBehavior);
		p.transform.position = new Vector3(0f, 1.5f, 0f);
		string last = "";
		for (int i = 0; i < 3000; i++)
		{
			Game.Frames(1);
			if (g == null) { Console.WriteLine(i + " gone"); break; }
			string b = g.CurrentBehavior + " " + g.CurrentAnimationState.Name;
			if (b != last || i % 60 == 0) Console.WriteLine(i + " " + b + " g " + g.transform.position + " p " + p.VisualCenter.position + " php " + p.Health + " bhp " + g.HitPoints);
			last = b;
			if (i == 1500) { RNRDamageInfo blow = new RNRDamageInfo { Damager = p.transform, StaticDamageNormal = 40 }; blow.Targets.Add("Boss"); Console.WriteLine("KILL " + blow.DamageObject(g.gameObject)); }
		}
	}
}
