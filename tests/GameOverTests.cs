/*
 * Tests for what happens when a round ends: the paid and ad-based continue, the scoring and
 * achievement updates, the rewards and slide-ins on the game-over screen, interstitial pacing, and
 * the replay GIF. Each test launches fresh through Fresh.Launch, drives the game with Commands
 * lines, and forces the end of a round by calling UIManager.GameOver directly. Ads, analytics and
 * sharing are checked by counting or matching lines in Debug.Lines. Candy picked up during a run
 * stays in UIManager.SessionCoins until the game-over count-up banks it into Coins and numCoins.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static Fresh;

public class GameOverTests
{
	/// <summary>
	/// Fetched again on every use, so it always reads the game-over screen currently attached to
	/// gameOverUI.
	/// </summary>
	static GameOverScreen Screen
	{
		get { return UIManager.main.gameOverUI.GetComponent<GameOverScreen>(); }
	}

	/// <summary>
	/// Counts the captured log lines that begin with start. Tests compare this with exact totals,
	/// so an event logged twice fails them.
	/// </summary>
	static int Logged(string start)
	{
		return Debug.Lines.Count(l => l.StartsWith(start));
	}

	/// <summary>Ends the round (its continue already used) and runs the game-over screen for a while.</summary>
	static void EndRound(Commands game, float wait = 1.5f)
	{
		// The continue counts as used, so GameOver skips the continue offer and opens the
		// game-over screen at once; the wait then lets it animate in.
		UIManager.main.allowContinue = false;
		UIManager.GameOver("test");
		game.Run("wait " + wait);
	}

	[Fact]
	public void ContinueCountsDownAndFiftyCandyRevivesTheHeroOncePerRun()
	{
		Commands game = Launch(("shownIntro", 1), ("doneTutorial", 1), ("numCoins", 200));
		game.Run("click Play");
		game.Run("wait 2");
		UIManager.GameOver("Deflation");
		game.Run("wait 0.2");
		// The countdown starts at 5 and drops about once a second: 5 after 0.2 s, 4 after 1.7 s.
		// SkipTime takes one more off, giving 3.
		Assert.Equal("5", Text("Countdown"));
		Assert.True(Shows("WatchAd"));
		game.Run("wait 1.5");
		Assert.Equal("4", Text("Countdown"));
		game.Run("click SkipTime");
		Assert.Equal("3", Text("Countdown"));

		// Paying costs 50 candy (200 - 50 = 150), saved at once. It closes the continue panel,
		// restores time to normal speed, and logs a type 1 continue.
		game.Run("click PayCandy");
		Assert.Equal(150, UIManager.Coins);
		Assert.Equal(150, PlayerPrefs.GetInt("numCoins"));
		Assert.False(UIManager.main.continueUI.activeSelf);
		Assert.False(UIManager.isGameOver);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, Logged("Analytics event Continue: type=1"));

		// The second end of the run goes straight to the game-over screen.
		UIManager.GameOver("Deflation");
		game.Run("wait 0.1");
		Assert.False(UIManager.main.continueUI.activeSelf);
		Assert.True(UIManager.main.gameOverUI.activeSelf);
	}

	[Fact]
	public void WithTooFewCandyAWatchedAdContinues()
	{
		Commands game = Launch(("shownIntro", 1), ("doneTutorial", 1), ("numCoins", 49));
		game.Run("click Play");
		game.Run("wait 2");
		UIManager.GameOver("Deflation");
		game.Run("wait 0.2");
		// With 49 candy, below the 50 a paid continue needs, only the ad option is shown. The
		// finished video continues the run without touching the candy and logs a type 2 continue.
		Assert.False(Shows("PayCandy"));
		game.Run("click WatchAd");
		Assert.Equal(1, Logged("Advertisement rewardedVideo finished"));
		Assert.False(UIManager.main.continueUI.activeSelf);
		Assert.False(UIManager.isGameOver);
		Assert.Equal(49, UIManager.Coins);
		Assert.Equal(1, Logged("Analytics event Continue: type=2"));
	}

	[Fact]
	public void GameOverScoresTheRunRevealsAchievementsAndBanksTheSessionCandy()
	{
		// doneTutorial is left unset, so the first run counts as the tutorial run.
		Commands game = Launch(("shownIntro", 1), ("numCoins", 200), ("highScore", 40), ("lifetimeCandy", 995), ("lifetimeKidBounces", 95));
		// A short tutorial run: the continue screen runs out into the game over.
		game.Run("click Play");
		game.Run("wait 4");
		// The expected score is the player's x position minus referenceDistance, truncated to
		// whole metres.
		int caught = (int)(Player.mainPlayer.transform.position.x - UIManager.main.referenceDistance);
		UIManager.GameOver("Deflation");
		// 6.5 s lets the 5-second continue countdown run out on its own into the game-over screen.
		game.Run("wait 6.5");
		Assert.False(UIManager.main.continueUI.activeSelf);
		Assert.True(UIManager.main.gameOverUI.activeSelf);
		Assert.Equal(1f, GameManager.timeScale);
		Assert.Equal(caught, UIManager.lastScore);
		Assert.InRange(UIManager.lastScore, 1, 35);
		Assert.Equal(40, PlayerPrefs.GetInt("highScore"));
		Assert.False(UIManager.main.gameOverNewTopScore.activeSelf);
		// This run is under 35 m and under the best of 40, so the high score stays, there is no
		// new-top badge, and the tutorial is not marked done.
		Assert.Equal(0, PlayerPrefs.GetInt("doneTutorial"));

		// Play again: a longer run with candy and bounces, past 35 m and the best distance.
		game.Run("click PlayAgain");
		game.Run("wait 12");
		// Candy added mid-run goes to the session total, so Coins stays at 200 until the screen
		// banks it.
		UIManager.AddCoin(10);
		UIManager.main.sessionBounces = 10;
		Assert.Equal(200, UIManager.Coins);
		EndRound(game, 0.1f);
		// Time is near zero just after the end and back to 1 a second later.
		Assert.True(Time.timeScale < 0.01f);
		int score = UIManager.lastScore;
		Assert.True(score > 40);
		Assert.Equal(score, PlayerPrefs.GetInt("highScore"));
		Assert.True(UIManager.main.gameOverNewTopScore.activeSelf);
		Assert.Equal(score + "<size=26>m</size>", UIManager.main.gameOverScore.text);
		Assert.Equal(1, PlayerPrefs.GetInt("doneTutorial"));
		Assert.Contains(new System.Collections.Generic.KeyValuePair<string, long>("leaderboard_best_distance", score), LocalSocialPlatform.Scores);
		// The lifetime totals add the session: 995 + 10 = 1005 candy and 95 + 10 = 105 bounces.
		// The 10000-candy and 1000-bounce achievements take these lifetime totals, while the
		// smaller two show only this session's 10.
		Assert.Equal(1005, PlayerPrefs.GetInt("lifetimeCandy"));
		Assert.Equal(1005, PlayerPrefs.GetInt("achievementSteps_" + SocialManager.achievement_collect_10000_candy));
		Assert.Equal(10, PlayerPrefs.GetInt("achievementSteps_" + SocialManager.achievement_collect_1000_candy));
		Assert.Equal(105, PlayerPrefs.GetInt("achievementSteps_" + SocialManager.achievement_bounce_1000_kids));
		Assert.Equal(10, PlayerPrefs.GetInt("achievementSteps_" + SocialManager.achievement_bounce_100_kids));
		Assert.Contains(Debug.Lines, l => l.StartsWith("Analytics event GameOver:") && l.Contains("distance=" + score + " ") && l.Contains("candy=10 "));
		game.Run("wait 1");
		Assert.Equal(1f, Time.timeScale);

		// A press starts the count-up: the candy lands in the total.
		game.Run("tap 400 300");
		game.Run("wait 1.5");
		Assert.Equal(210, UIManager.Coins);
		Assert.Equal(210, PlayerPrefs.GetInt("numCoins"));
	}

	[Fact]
	public void GameOverScreenPaysTheQuestDoublesCandyThroughAnAdGivesTheDailyGiftAndPlaysAgain()
	{
		Commands game = Launch(("shownIntro", 1), ("doneTutorial", 1), ("numCoins", 1500));
		game.Run("click Play");
		game.Run("wait 2");
		UIManager.AddCoin(40);
		// Made the last quest, whose completion wraps the list back to quest 1.
		Quest.main.quests.RemoveRange(2, 3);
		// Five balloon pops complete the quest left at the end of the shortened list.
		for (int i = 0; i < 5; i++)
		{
			Quest.CheckQuest(Quest.QuestEvent.PopBalloon);
		}
		// The quest reward falls as session candy (3 pieces worth 10), offered doubled with the rest.
		EndRound(game);
		Assert.Equal("+30", Text("QuestReward"));
		Assert.Equal("+30", Text("QuestCandyAmount"));
		Assert.Equal("80", Screen.doubleCandyText.text);
		// The session holds the 40 added candy plus the 30 quest reward, 70 in all.
		Assert.Equal(70, UIManager.SessionCoins);
		Assert.True(Shows("GoodieBagReady"));
		Assert.False(Shows("GoodieBagProgress"));
		game.Run("click DoubleCandy");
		Assert.False(Shows("DoubleCandyOffer"));
		game.Run("wait 1.5");
		// The doubled session lands on the total: 1500 + 2 × 70 = 1640.
		Assert.Equal(1640, UIManager.Coins);
		Assert.True(Shows("OpenGoodieBag"));

		// The first daily gift: 50 candy, the next one in 5 minutes.
		game.Run("click DailyGift");
		game.Run("wait 1.5");
		Assert.Equal(1690, UIManager.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("introGift"));
		// nextGiftTime is stored as DateTime.ToBinary text. The 4.9 to 5 minute range leaves room
		// for the time the test itself takes.
		TimeSpan wait = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("nextGiftTime"))) - DateTime.Now;
		Assert.InRange(wait.TotalMinutes, 4.9, 5);
		game.Run("click WatchAdDoubleGift");
		game.Run("wait 1.5");
		// The ad doubles the gift with another 50: 1690 + 50 = 1740.
		Assert.Equal(1740, UIManager.Coins);
		// A reward with only its text, no candy effect, still shows its amount.
		CandyReward textOnly = UnityEngine.Object.Instantiate(UIManager.main.freeDoubleDailyGift);
		textOnly.pfx.Clear();
		textOnly.gameObject.SetActive(true);
		Engine.Frame();
		Assert.StartsWith("+", textOnly.text.text);

		game.Run("click PlayAgain");
		game.Run("wait 1");
		Assert.Equal(2, UIManager.state);
		// Play Again starts a new run straight away and counts it as the session's second play.
		Assert.Equal(2, UIManager.SessionPlays);
		Assert.True(UIManager.main.gameUI.activeSelf);
		Assert.False(UIManager.isGameOver);
		Assert.NotNull(Player.mainPlayer);
	}

	[Fact]
	public void SlideInsShowBagProgressTheRatePromptOnceThenATipOrTheTimers()
	{
		string later = (DateTime.Now + TimeSpan.FromHours(2)).ToBinary().ToString();
		// A gift time two hours ahead keeps the daily gift hidden, and later makes the gift timer
		// read 1:59 and some seconds.
		Commands game = Launch(("shownIntro", 1), ("doneTutorial", 1), ("numCoins", 985), ("nextGiftTime", later));
		game.Run("click Play");
		game.Run("wait 2");
		UIManager.AddCoin(10);
		EndRound(game);
		// The bar shows the banked 985 only; the 10 session candy has not landed yet, so the bag
		// is not ready.
		Assert.Equal("985/1000", Text("GoodieBagBarCount"));
		Assert.False(Shows("GoodieBagReady"));
		Assert.False(Shows("DailyGift"));
		// The rate prompt appears on this first game-over and sets ratedGame, so it never comes
		// back.
		Assert.True(Shows("RatePrompt"));
		Assert.Equal(1, PlayerPrefs.GetInt("ratedGame"));

		// Play Again before the candy has landed still banks it.
		game.Run("click PlayAgain");
		game.Run("wait 2");
		// Leaving early still banks the candy: 985 + 10 = 995.
		Assert.Equal(995, UIManager.Coins);
		UIManager.AddCoin(10);
		EndRound(game);
		Assert.False(Shows("RatePrompt"));
		string tip = Shows("Tip") ? Text("TipText") : null;
		string timer = Shows("Timers") ? Text("GiftTimer") : null;
		// The second slide-in may be either a tip from tipStrings or the timers, and the assert
		// accepts both.
		Assert.True(tip != null && tip.StartsWith("TIP: ") && Screen.tipStrings.Any(tip.EndsWith) || timer != null && timer.StartsWith("1:59:"), tip + timer);
		// The candy that takes the total past the bag's cost opens it on this screen.
		game.Run("tap 400 300");
		game.Run("wait 1.5");
		Assert.True(Shows("OpenGoodieBag"));
	}

	[Fact]
	public void InterstitialOnTheFourthAndTenthPlaysAtMostEveryThreeMinutes()
	{
		Commands game = Launch(("shownIntro", 1), ("doneTutorial", 1));
		// The game has been open for more than three minutes.
		Time.unscaledTime += 200f;
		// The Play click makes this the fourth play.
		UIManager.SessionPlays = 3;
		game.Run("click Play");
		game.Run("wait 2");
		EndRound(game);
		Assert.Equal(1, Logged("Advertisement showing video"));

		// The fifth play has none; the tenth, within three minutes of the last, puts it off to the next.
		void PlayAgain(int plays)
		{
			// Setting the counter to one less than the wanted number makes Play Again's own
			// increment land on that number.
			UIManager.SessionPlays = plays - 1;
			game.Run("click PlayAgain");
			game.Run("wait 2");
			EndRound(game);
		}
		PlayAgain(5);
		PlayAgain(10);
		// The tenth play comes within 180 s of the last ad, so it gets none; after another 200 s,
		// the eleventh does.
		Assert.Equal(1, Logged("Advertisement showing video"));
		Time.unscaledTime += 200f;
		PlayAgain(11);
		Assert.Equal(11, UIManager.SessionPlays);
		Assert.Equal(2, Logged("Advertisement showing video"));
	}

	[Fact]
	public void ReplayGifLoopsItsFramesAndIsSharedOnceSavedWithThumbnails()
	{
		Commands game = Launch(("shownIntro", 1), ("doneTutorial", 1));
		game.Run("click Play");
		game.Run("wait 4");
		Record record = UIManager.main.gifRecorder;
		// After 4 s of play the recorder holds 45 frames.
		Assert.Equal(45, record.rec.Frames.Count);
		EndRound(game, 0.1f);
		Texture first = UIManager.main.replayThumbnail.texture;
		Assert.Contains(first, record.rec.Frames);
		game.Run("wait 0.1");
		// The thumbnail starts on a recorded frame and changes 0.1 s later as it loops.
		Assert.NotSame(first, UIManager.main.replayThumbnail.texture);

		game.Run("click ReplayThumbnail");
		game.Run("click ShareReplay");
		// Sharing first shows Processing while the GIF is written. After 4 s the file sits in
		// persistentDataPath, starts with the GIF89a header, and has been handed to the share log.
		Assert.False(record.Finished);
		Assert.True(Shows("Processing"));
		game.Run("wait 4");
		Assert.True(record.Finished);
		Assert.False(Shows("Processing"));
		Assert.Equal(Application.persistentDataPath, Path.GetDirectoryName(record.LastFile));
		Assert.Equal("GIF89a", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(record.LastFile), 0, 6));
		Assert.Contains(Debug.Lines, l => l.StartsWith("Share gif:") && l.EndsWith("file " + record.LastFile));
		Assert.True(UIManager.main.gameOverStats.clickedThumbnail);

		Texture shot = Screen.thumbnailImage.texture;
		// The thumbnail image is 160 by 120, while the recording thumbnail target is 128 by 96.
		Assert.Equal(160, shot.width);
		Assert.Equal(120, shot.height);
		Assert.Equal(128, Everyplay.ThumbnailTargetTexture.width);
		Assert.Equal(96, Everyplay.ThumbnailTargetTextureHeight);
	}
}
