/*
 * Tests for the character-select screen and the goodie bag, each starting from a fresh launch with
 * chosen saved values. Each test drives the game through Commands text lines (click, tap, drag,
 * toggle, key, wait) and then checks three things: on-screen text through Fresh's Text and Shows
 * helpers, PlayerPrefs keys, and static state on CharacterSelection and UIManager. Waits come
 * after most actions so that carousel moves, fades and candy count-downs can finish before the
 * asserts read their results. Character indexes used here are 0 for Jack, 2 for the Pirate and 4
 * for the Robot.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class CharacterTests
{
	/// <summary>
	/// Adds shownIntro and doneTutorial set to 1 to whatever the caller saves, so the game opens on
	/// its menu rather than the intro or tutorial. It then launches, opens the character screen and
	/// waits a second for it to settle.
	/// </summary>
	static Commands OpenCharacters(params (string, object)[] saved)
	{
		Commands game = Fresh.Launch(saved.Append(("shownIntro", 1)).Append(("doneTutorial", 1)).ToArray());
		game.Run("click Characters");
		game.Run("wait 1");
		return game;
	}

	[Fact]
	public void CarouselMovesByTapAndDragLockedCharacterStaysUnpaidAndBackRestores()
	{
		Commands game = OpenCharacters();
		Assert.Equal("Jack", Text("CharName"));
		// Each set's counter reads owned over total: the Future count becomes 1/1 once the Robot
		// is bought in the last test.
		Assert.Equal(new[] { "2/3", "0/2", "0/1" }, new[] { "ClassicCount", "AdventureCount", "FutureCount" }.Select(Text));
		// A tap on the right-hand side steps the carousel one character on: Jack, then Cactus,
		// then the Pirate.
		game.Run("tap 700 300");
		game.Run("wait 1");
		Assert.Equal("Cactus", Text("CharName"));
		Assert.True(Shows("Done"));
		game.Run("tap 700 300");
		game.Run("wait 1");
		Assert.Equal("Pirate", Text("CharName"));
		// The locked Pirate shows no Done button, a disabled Hats button, its price, and a
		// greyscale shader on its model.
		Assert.False(Shows("Done"));
		Assert.False(Commands.Find<Button>("Hats").interactable);
		Assert.Equal("$1.99", Text("PriceText"));
		Assert.Equal("Custom/Greyscale", Commands.Find<Transform>("Pirate").GetComponentInChildren<SkinnedMeshRenderer>().material.shader.name);
		// Without UnityPurchasing.TestPaysNext set, the purchase fails: an error containing
		// "failed" is recorded and index 2 stays locked.
		game.Run("click Buy");
		Assert.Contains("failed", IAP.Purchaser.LastError);
		Assert.True(CharacterSelection.CharIsLocked(2));
		game.Run("wait 1");

		// A 500-pixel drag to the right over 0.3 s carries the carousel from the Pirate back to
		// index 0.
		game.Run("drag 200 300 700 300 0.3");
		game.Run("wait 2");
		Assert.Equal(0, CharacterSelection.charID);
		game.Run("click Future");
		game.Run("wait 1");
		Assert.Equal("Robot", Text("CharName"));
		// The test expects turning MaleToggle on to leave playerGender at Female.
		game.Run("toggle MaleToggle on");
		Assert.Equal(CharacterSelection.Gender.Female, CharacterSelection.playerGender);
		// Backing out closes the screen, puts charID and gender back to Jack and Male, and saves
		// no selectedChar.
		game.Run("click CharSelectBack");
		game.Run("wait 2");
		Assert.False(UIManager.main.charSelectUI.gameObject.activeSelf);
		Assert.Equal(0, CharacterSelection.charID);
		Assert.Equal(CharacterSelection.Gender.Male, CharacterSelection.playerGender);
		Assert.False(PlayerPrefs.HasKey("selectedChar"));
	}

	[Fact]
	public void EscapeClosesOnlyOnAnOwnedCharacterAndDoneSavesCharacterHatAndGender()
	{
		Commands game = OpenCharacters();
		// On the locked Robot, Escape does not close the screen: UIManager.state stays 1 and
		// nothing is saved.
		game.Run("click Future");
		game.Run("wait 1");
		game.Run("key Escape");
		game.Run("wait 2");
		Assert.Equal(1, UIManager.state);
		Assert.False(PlayerPrefs.HasKey("selectedChar"));
		game.Run("click Classic");
		game.Run("toggle MaleToggle on");
		game.Run("wait 1");
		Assert.Equal("Jill", Text("CharName"));
		game.Run("key Escape");
		game.Run("wait 2");
		Assert.False(UIManager.main.charSelectUI.gameObject.activeSelf);
		// The saved name is the base name Jack, even though the female form shows as Jill; hatID
		// is -1 with no hat chosen, and the gender is saved as 1.
		Assert.Equal(("Jack", -1, 1), (PlayerPrefs.GetString("selectedChar"), PlayerPrefs.GetInt("hatID"), PlayerPrefs.GetInt("playerGender")));
		game.Run("click Characters");
		game.Run("click CharSelectBack");

		// Hats: the Pirate's own hat is locked (no Done), the cap is free.
		game.Run("click Characters");
		// Each tap moves one hat on from hat 0. The first tap lands on hat 1, the hat that
		// unlocking the Pirate frees in the last test, so Done is missing. Four taps reach hat 4.
		game.Run("click Hats");
		game.Run("tap 700 300");
		game.Run("wait 1");
		Assert.False(Shows("Done"));
		for (int i = 0; i < 3; i++)
		{
			game.Run("tap 700 300");
			game.Run("wait 1");
		}
		Assert.Equal(4, CharacterSelection.Hat);
		// Done closes to state 0 and saves character, hat and gender together. Reopening then
		// shows Jill, so the gender was kept.
		game.Run("click Done");
		Assert.Equal(0, UIManager.state);
		Assert.Equal(("Jack", 4, 1), (PlayerPrefs.GetString("selectedChar"), PlayerPrefs.GetInt("hatID"), PlayerPrefs.GetInt("playerGender")));
		game.Run("click Characters");
		game.Run("wait 1");
		Assert.Equal("Jill", Text("CharName"));
	}

	[Fact]
	public void GoodieBagSpendsCandyAndItsPinataUnlocksACharacterToPlayWith()
	{
		// With 2100 candy there is enough for two bags at 1000 each, but not a third.
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1), ("numCoins", 2100));
		game.Run("click Play");
		game.Run("wait 2");
		// Turning the continue off makes GameOver go straight to the game-over screen; the tap
		// then lets the bag button appear.
		UIManager.main.allowContinue = false;
		UIManager.GameOver("test");
		game.Run("wait 1");
		game.Run("tap 400 300");
		game.Run("click OpenGoodieBag");
		game.Run("wait 1");
		game.Run("click Feed");
		game.Run("wait 0.5");
		// The cost drains over time, so half a second in the total lies strictly between the start
		// and the end: 2100 - 1000 = 1100 once it finishes.
		Assert.InRange(UIManager.Coins, 1101, 2099);
		game.Run("wait 2");
		Assert.Equal(1100, UIManager.Coins);
		Assert.True(Shows("Pinata"));

		game.Run("tap 400 300");
		// The character drawn from the pinata is a Player under SelectNewChar. Its per-character
		// count in PlayerPrefs is at least 1, and it is unlocked whether or not it is new.
		Transform drawn = Commands.Find<Transform>("SelectNewChar").GetComponentInChildren<Player>().transform;
		Assert.True(PlayerPrefs.GetInt("character_" + drawn.name) >= 1);
		Assert.False(CharacterSelection.CharIsLocked(UIManager.PlayerChars.FindIndex(c => c.Name == drawn.name)));
		Assert.Contains(Text("UnlockText"), new[] { "Duplicate character!", UIManager.PlayerChars.First(c => c.Name == drawn.name).GenderedName });
		Assert.True(UIManager.main.charSelectButton.activeInHierarchy);
		game.Run("click ShareScreenshot");
		game.Run("wait 0.1");
		Assert.Contains(Debug.Lines, l => l.StartsWith("Share png:") && l.EndsWith("screenshot.jpg"));
		// The saved file is named screenshot.jpg, but its bytes 1 to 3 read "PNG", the letters of
		// the PNG signature.
		byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "screenshot.jpg"));
		Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));

		// Another bag spends the rest; with too little candy left there is no third.
		game.Run("click AnotherBag");
		game.Run("wait 1");
		game.Run("click Feed");
		game.Run("wait 2.5");
		// The second bag takes 1100 down to 100, which is below a bag's cost, so AnotherBag is no
		// longer offered.
		Assert.Equal(100, UIManager.Coins);
		game.Run("tap 400 300");
		string name = Commands.Find<Transform>("SelectNewChar").GetComponentInChildren<Player>().name;
		Assert.False(Shows("AnotherBag"));
		Assert.Equal(2, UIManager.main.gameOverStats.goodieBagsOpened);
		game.Run("wait 0.2");
		// Choosing the drawn character saves it as selectedChar, makes it the main player, and
		// starts play (state 2) with the game-over flag cleared.
		game.Run("click SelectNewChar");
		game.Run("wait 1");
		Assert.Equal(name, PlayerPrefs.GetString("selectedChar"));
		Assert.Equal(name, Player.mainPlayer.name);
		Assert.Equal(2, UIManager.state);
		Assert.False(UIManager.isGameOver);
		// The run was counted once, and its closing stats tell of both bags.
		Assert.Single(Debug.Lines, l => l.StartsWith("Analytics event GameOver:"));
		Assert.Single(Debug.Lines, l => l.StartsWith("Analytics event GameOverClosed:") && l.Contains("goodieBagsOpened=2 newCharsUnlocked="));
	}

	[Fact]
	public void UnlocksCountPerCharacterAndOnceInTotalAndAPaidPurchaseShowsTheEffects()
	{
		Commands game = OpenCharacters();
		game.Run("click CharSelectBack");
		game.Run("wait 2");
		// Unlocking the same index twice counts 2 for that character but only 1 in unlockedChars
		// and in the two-character achievement. It also frees the Pirate's hat (1) and lights the
		// new-character circle.
		CharacterSelection.UnlockCharacter(2);
		CharacterSelection.UnlockCharacter(2);
		Assert.Equal(2, PlayerPrefs.GetInt("character_Pirate"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedChars"));
		Assert.Equal(1, PlayerPrefs.GetInt("achievementSteps_" + SocialManager.achievement_unlock_2_characters));
		Assert.False(CharacterSelection.HatIsLocked(1));
		Assert.True(UIManager.main.newCharNotificationCircle.activeSelf);

		// Bought while the screen is open: the character lights up there, and no circle.
		UIManager.main.newCharNotificationCircle.SetActive(false);
		game.Run("click Characters");
		game.Run("click Future");
		game.Run("wait 1");
		// TestPaysNext makes the next purchase succeed, so Buy unlocks the Robot (index 4)
		// straight away.
		UnityPurchasing.TestPaysNext = true;
		game.Run("click Buy");
		Assert.False(CharacterSelection.CharIsLocked(4));
		Assert.True(Shows("Done"));
		Assert.True(Commands.Find<Button>("Hats").interactable);
		// Once owned, the model switches from the greyscale shader to its normal one and gets an
		// unlock particle effect as a child.
		Assert.Equal("Custom/WrapLambert", Commands.Find<Transform>("Robot").GetComponentInChildren<SkinnedMeshRenderer>().material.shader.name);
		Assert.NotNull(Commands.Find<Transform>("Robot").Find("UnlockPFX(Clone)"));
		// The purchase is made on the open screen, so the circle stays off; unlockedChars rises to
		// 2 and the Future set reads 1/1.
		Assert.False(UIManager.main.newCharNotificationCircle.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("unlockedChars"));
		Assert.Equal("1/1", Text("FutureCount"));
	}
}
