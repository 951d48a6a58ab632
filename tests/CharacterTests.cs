using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests
{
	static void P(string s) { System.Console.WriteLine("## " + s); }

	[Fact]
	public void D2_Explore()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1), ("numCoins", 2100));
		game.Run("click Play");
		game.Run("wait 2");
		UIManager.main.allowContinue = false;
		UIManager.GameOver("test");
		game.Run("wait 1");
		game.Run("tap 400 300");
		game.Run("wait 1");
		game.Run("click OpenGoodieBag");
		game.Run("wait 1");
		game.Run("show");
		game.Run("click Feed");
		P("coins " + UIManager.Coins);
		game.Run("wait 0.5");
		P("coins " + UIManager.Coins);
		game.Run("wait 2");
		P("coins " + UIManager.Coins);
		game.Run("show");
		game.Run("tap 400 300");
		game.Run("wait 0.5");
		game.Run("show");
		P("unlocked " + PlayerPrefs.GetInt("unlockedChars") + " circle " + UIManager.main.newCharNotificationCircle.activeSelf);
		game.Run("click ShareScreenshot");
		game.Run("wait 0.5");
		P("shot " + System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "screenshot.jpg")));
		game.Run("click AnotherBag");
		game.Run("wait 2");
		game.Run("show");
		game.Run("click Feed");
		game.Run("wait 3");
		game.Run("tap 400 300");
		game.Run("wait 0.5");
		game.Run("show");
		game.Run("click SelectNewChar");
		game.Run("wait 2");
		game.Run("show");
		P("sel " + PlayerPrefs.GetString("selectedChar") + " char " + CharacterSelection.charID + " hero " + Player.mainPlayer.name + " state " + UIManager.state);
	}
}
