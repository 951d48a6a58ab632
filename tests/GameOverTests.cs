using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests
{
	[Fact]
	public void C3_Explore()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1), ("numCoins", 1500));
		game.Run("click Play");
		game.Run("wait 2");
		UIManager.AddCoin(40);
		UIManager.main.allowContinue = false;
		UIManager.GameOver("test");
		game.Run("wait 1.5");
		game.Run("show");
		System.Console.WriteLine("coins " + UIManager.Coins + " session " + UIManager.SessionCoins);
		game.Run("click DoubleCandy");
		game.Run("wait 3");
		game.Run("show");
		System.Console.WriteLine("coins " + UIManager.Coins + " session " + UIManager.SessionCoins);
		game.Run("click DailyGift");
		game.Run("wait 3");
		game.Run("show");
		System.Console.WriteLine("coins " + UIManager.Coins + " session " + UIManager.SessionCoins + " gift " + PlayerPrefs.GetString("nextGiftTime") + " streak " + PlayerPrefs.GetInt("introGift"));
		game.Run("click PlayAgain");
		game.Run("wait 2");
		game.Run("show");
		System.Console.WriteLine("coins " + UIManager.Coins + " session " + UIManager.SessionCoins + " state " + UIManager.state);
	}
}
