using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RoundTests
{
	readonly ITestOutputHelper o;
	public RoundTests(ITestOutputHelper o) { this.o = o; }

	[Theory]
	[InlineData(0f)]
	[InlineData(1.5f)]
	[InlineData(2.5f)]
	[InlineData(3.5f)]
	public void Charge(float h)
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1));
		UnityEngine.Random.InitState(3);
		game.Run("click Play");
		game.Run("wait 1");
		LevelGenerator lg = UnityEngine.Object.FindObjectOfType<LevelGenerator>();
		Player hero = Player.mainPlayer;
		hero.motionEnabled = false;
		hero.transform.position = new Vector3(hero.transform.position.x, h, 0);
		GameObject seg = UnityEngine.Object.Instantiate(lg.tiers[2].segments.Last().gameObject);
		seg.transform.position = hero.transform.position + new Vector3(14, -h, 0);
		Transform ch = seg.transform.Find("Charger");
		for (int i = 0; i < 60 * 8; i++)
		{
			Engine.Frame();
			if (i % 6 == 0 && Time.time > 8.8f && Time.time < 10.5f) o.WriteLine($"t={Time.time:F2} ch={ch.position} hero={hero.transform.position} dead={hero.dead} go={UIManager.isGameOver} cc={UIManager.main.closeCallUI.gameObject.activeSelf}");
		}
	}

	[Fact]
	public void Scratch()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1));
		game.Run("click Play");
		LevelGenerator lg = UnityEngine.Object.FindObjectOfType<LevelGenerator>();
		for (int i = 0; i < 40; i++)
		{
			Player h = Player.mainPlayer;
			o.WriteLine($"t={Time.time:F1} hero={h.transform.position} v={h.velocity} tx={h.targetX:F1} kids={Player.all.Count} segs={string.Join(",", lg.currentSegments.Select(s => s.name + "@" + s.transform.position.x))} coins={UIManager.SessionCoins} b={UIManager.SessionBounces} r={UIManager.RoundNumber} defl={BouncyCastle.main.deflationAmt:F2} ts={Time.timeScale:F2}");
			game.Run("tap 400 300");
			game.Run("wait 0.5");
		}
	}
}
