using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests
{
	[Fact]
	public void C1_Explore()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1), ("numCoins", 200));
		game.Run("click Play");
		game.Run("wait 2");
		UIManager.GameOver("test");
		game.Run("wait 0.2");
		Commands.Show();
		game.Run("click PayCandy");
		System.Console.WriteLine("coins " + UIManager.Coins + " over " + UIManager.isGameOver + " dead " + Player.mainPlayer.dead);
		game.Run("wait 1");
		UIManager.GameOver("test");
		game.Run("wait 3");
		Commands.Show();
		game.Run("wait 3");
		Commands.Show();
	}
}
