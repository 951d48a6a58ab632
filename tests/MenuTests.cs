/*
 * Tests of the menu side of the game. Each test starts from Fresh.Launch with chosen saved
 * preference values, then drives the UI with text commands such as click, toggle, tap and wait on
 * the returned Commands object. It then asserts on UIManager statics, PlayerPrefs and scene
 * objects. A launch replaces the scene, so after each launch the tests read UIManager.main again
 * rather than reuse an earlier reference. Relaunch checks persistence by pointing a new launch at
 * the persistentDataPath an earlier launch saved into.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>Starts the game again on a folder an earlier launch saved into, as a new process would.</summary>
	static Commands Relaunch(string folder)
	{
		Fresh.Folder();
		// Set before Commands.Launch so the new launch reads its saves from the folder the earlier
		// launch wrote to.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
		Commands game = Commands.Launch();
		// Gives the relaunched game three seconds to settle before callers assert on the menu.
		game.Run("wait 3");
		return game;
	}

	static bool Logged(string line)
	{
		// Matches whole lines only, so callers must pass the full text of a logged line.
		return Debug.Lines.Contains(line);
	}

	[Fact]
	public void LaunchRestoresWhatWasSavedAndTheFirstLaunchShowsTheGenderScreen()
	{
		// No saved values: the gender screen is up, while the menu, coin text, character button
		// and high-score panel are hidden and the tutorial is on.
		Fresh.Launch();
		UIManager ui = UIManager.main;
		Assert.True(SceneLoader.DoneLoading);
		Assert.Null(UnityEngine.Object.FindObjectOfType<SceneLoader>());
		Assert.True(ui.genderSelectScreen.activeInHierarchy);
		Assert.False(ui.startUI.activeSelf);
		Assert.False(ui.coinText.gameObject.activeSelf);
		Assert.False(ui.charSelectButton.activeSelf);
		Assert.True(UIManager.TutorialEnabled);
		// The high-score text sits inside a panel, and it is the panel that is hidden.
		Assert.False(ui.highScoreMainMenu.transform.parent.gameObject.activeSelf);

		// Every key is saved at once, and shownIntro set to 1 skips the gender screen. Each other
		// key should then show up in the UI or in CharacterSelection.
		Fresh.Launch(("shownIntro", 1), ("numCoins", 321), ("highScore", 57), ("doneTutorial", 1), ("selectedChar", "Cactus"), ("hatID", 2), ("playerGender", 1));
		ui = UIManager.main;
		Assert.True(ui.startUI.activeInHierarchy);
		Assert.False(ui.genderSelectScreen.activeSelf);
		Assert.Equal("321", ui.coinText.text);
		Assert.Equal(321, UIManager.Coins);
		// The high score is the number followed by a smaller "m", using a rich-text size tag.
		Assert.Equal("57<size=24>m</size>", ui.highScoreMainMenu.text);
		Assert.True(ui.charSelectButton.activeInHierarchy);
		Assert.False(UIManager.TutorialEnabled);
		// selectedChar is saved as a character name and mapped back to an index into
		// UIManager.PlayerChars.
		Assert.Equal("Cactus", UIManager.PlayerChars[CharacterSelection.charID].Name);
		Assert.Equal(2, CharacterSelection.Hat);
		Assert.Equal(CharacterSelection.Gender.Female, CharacterSelection.playerGender);

		// A name no character has keeps the default one; a saved hat below zero keeps the hat.
		Fresh.Launch(("shownIntro", 1), ("selectedChar", "Nobody"), ("hatID", -1));
		Assert.Equal(0, CharacterSelection.charID);
		Assert.Equal(-2, CharacterSelection.Hat);
		// With no playerGender saved, the gender falls back to Male.
		Assert.Equal(CharacterSelection.Gender.Male, CharacterSelection.playerGender);
	}

	[Fact]
	public void GenderChoicePlaysTheIntroATapStartsTheTutorialRoundAndTheChoiceIsSaved()
	{
		// First launch with nothing saved, so the gender screen is showing.
		Commands game = Fresh.Launch();
		// Kept so Relaunch at the end can reopen the same saved data.
		string folder = Application.persistentDataPath;
		UIManager ui = UIManager.main;
		IntroAnimation2 intro = ui.introRoot.GetComponent<IntroAnimation2>();
		// The second character on the gender screen is kept so the test can check that it outlives
		// the screen.
		Transform jill = ui.genderSelectScreen.GetComponent<GenderSelectScreen>().characters[1];
		// Choosing Female saves shownIntro and playerGender (1) straight away and shows the intro
		// root.
		game.Run("click Female");
		Assert.Equal(1, PlayerPrefs.GetInt("shownIntro"));
		Assert.Equal(1, PlayerPrefs.GetInt("playerGender"));
		Assert.True(ui.introRoot.activeSelf);
		game.Run("wait 1");
		// The exit clip's end removes the screen but keeps the chosen character.
		Assert.True(ui.genderSelectScreen == null);
		Assert.True(jill != null && jill.parent == null);
		// Layer 0 of the intro animator is playing the state for the chosen character.
		Assert.True(intro.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Intro_WorldsLongest_Jill"));

		// Taps before the camera has blended in do nothing.
		game.Run("tap 400 300");
		Assert.False(intro.introTapUI.activeSelf);
		Assert.NotEqual(2, UIManager.state);
		game.Run("wait 6");
		// The tap prompt appears only after about six seconds, once the camera has reached (0, 3,
		// -10).
		Assert.True(intro.introTapUI.activeSelf);
		Assert.Equal(new Vector3(0, 3, -10), ui.mainCamera.transform.position);
		game.Run("tap 400 300");
		game.Run("wait 1");
		Assert.False(intro.introTapUI.activeSelf);
		Assert.True(ui.introRoot == null);
		// State 2 is the same value RoundTests see once Play starts a round.
		Assert.Equal(2, UIManager.state);
		Assert.True(ui.gameRoot.GetComponent<Tutorial>().enabled);
		Assert.True(ui.gameUI.activeSelf);
		Assert.NotNull(Player.mainPlayer);

		// A second launch opens on the menu with the choice.
		Relaunch(folder);
		Assert.True(UIManager.main.startUI.activeInHierarchy);
		Assert.False(UIManager.main.genderSelectScreen.activeSelf);
		Assert.Equal(CharacterSelection.Gender.Female, CharacterSelection.playerGender);
	}

	[Fact]
	public void SettingsTogglesReachGameManagerAndAreSaved()
	{
		// shownIntro alone skips the gender screen but leaves the tutorial undone.
		Commands game = Fresh.Launch(("shownIntro", 1));
		string folder = Application.persistentDataPath;
		// No saved notification choice leaves it undecided.
		Assert.Equal(-1, Notifications.enabled);
		// A notification is scheduled first so the test can see that muting notifications clears
		// it.
		Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(new Assets.SimpleAndroidNotifications.NotificationParams { Id = 1 });
		game.Run("click Settings");
		// The toggles are mute switches. "on" mutes sound and music, and for notifications it sets
		// Notifications.enabled to 0 and empties the schedule.
		game.Run("toggle Sound on");
		game.Run("toggle Music on");
		game.Run("toggle Notifications on");
		AudioSource sound = GameManager.main.GetComponent<AudioSource>();
		Assert.True(sound.mute);
		Assert.True(GameManager.main.music.mute);
		Assert.Equal(0, Notifications.enabled);
		Assert.Empty(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);
		// A muted source must drop one-shot clips, so the count of played clips must not change.
		int played = sound.oneShots.Count;
		GameManager.PlayAudio(GameManager.AudioID.uiPause);
		Assert.Equal(played, sound.oneShots.Count);

		// After a relaunch, all three choices must come back both on the toggles and on
		// GameManager.
		game = Relaunch(folder);
		game.Run("click Settings");
		SettingsScreen settings = UIManager.main.settingsUI.GetComponent<SettingsScreen>();
		Assert.True(settings.soundToggle.isOn && settings.musicToggle.isOn && settings.notificationsToggle.isOn);
		Assert.True(GameManager.main.GetComponent<AudioSource>().mute);
		Assert.True(GameManager.main.music.mute);
		Assert.Equal(0, Notifications.enabled);

		game.Run("toggle Sound off");
		game.Run("toggle Notifications off");
		// Unmuting stores 0 in SettingSoundMuted, and turning notifications back on sets
		// Notifications.enabled to 1.
		Assert.Equal(0, PlayerPrefs.GetInt("SettingSoundMuted"));
		Assert.Equal(1, Notifications.enabled);
		GameManager.PlayAudio(GameManager.AudioID.uiPause);
		// Once unmuted, the clip is played as a one-shot named after its AudioID.
		Assert.Equal("uiPause", GameManager.main.GetComponent<AudioSource>().oneShots.Last().name);
	}

	[Fact]
	public void LanguagePickerListsEachLanguageByItsOwnNameAndChangesTheTexts()
	{
		// doneTutorial is saved so Play later starts a normal round that shows its quest.
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1));
		game.Run("click Settings");
		game.Run("click Language");
		LanguageButton[] buttons = UnityEngine.Object.FindObjectsOfType<LanguageButton>();
		// Each label shows a language in its own tongue, while the language field holds the
		// English name that LocalizationManager.CurrentLanguage uses.
		Assert.Equal(new[] { "English", "Español", "Français", "Deutsch" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
		Assert.Equal(new[] { "English", "Spanish", "French", "German" }, buttons.Select(b => b.language));
		Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);

		// An unknown language closes the picker and changes nothing.
		GameObject picker = buttons[0].transform.parent.parent.gameObject;
		buttons[0].language = "Klingon";
		// Press fires the button with its language changed to a name that has no translations.
		buttons[0].GetComponent<Button>().Press();
		Assert.False(picker.activeSelf);
		Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);

		game.Run("click Language");
		buttons[1].GetComponent<Button>().Press();
		Assert.False(picker.activeSelf);
		Assert.Equal("Spanish", I2.Loc.LocalizationManager.CurrentLanguage);
		// Both translate calls look the term up in the current language; a term with no entry
		// comes back unchanged.
		Assert.Equal("¡Personaje repetido!", XUtils.Translate("Duplicate character!"));
		Assert.Equal("No such term", "No such term".Translate());
		// A label built at runtime tests FormatLocString. The format string is translated, then
		// {0} is filled with arg once the object is active and a frame has run.
		Text label = Kit.Label("Label", UIManager.main.transform, "", false);
		FormatLocString format = label.gameObject.Add<FormatLocString>();
		format.formatString = "Pop {0} balloons";
		format.arg = "3";
		label.gameObject.SetActive(true);
		game.Run("wait 0.1");
		Assert.Equal("Revienta 3 globos", label.text);

		game.Run("click CloseSettings");
		game.Run("click Play");
		game.Run("wait 2");
		// The quest line shown in the round is translated as well.
		Assert.Equal("Revienta 5 globos en una partida", UIManager.main.questUI.text.text);
	}

	[Fact]
	public void StoreShowsThePriceRefusesAnUnpaidRemoveAdsAndRestoreShowsItsDialog()
	{
		// No payment is prepared, so the purchase of RemoveAds is declined.
		Commands game = Fresh.Launch(("shownIntro", 1));
		game.Run("click Settings");
		game.Run("click Store");
		StoreScreen store = UnityEngine.Object.FindObjectOfType<StoreScreen>();
		Assert.Equal("$2.99", store.priceText.GetComponent<Text>().text);
		game.Run("click RemoveAds");
		game.Run("wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("noAds", 0));
		Assert.False(UIManager.NoAds);
		Assert.False(store.tick.activeSelf);
		Assert.True(store.priceText.activeSelf);
		// Purchaser.LastError records why the purchase failed.
		Assert.Contains("PaymentDeclined", IAP.Purchaser.LastError);

		game.Run("click Restore");
		Assert.True(UIManager.main.dialogWindow.activeSelf);
		Assert.Equal("Restoring Purchases...", UIManager.main.dialogWindow.GetComponentInChildren<Text>().text);
		game.Run("click OK");
		Assert.False(UIManager.main.dialogWindow.activeSelf);

		// Paid (by this test): ads go, the screen shows it owned while it polls, and it is not sold twice.
		UnityEngine.Purchasing.UnityPurchasing.TestPaysNext = true;
		game.Run("click RemoveAds");
		game.Run("wait 0.5");
		Assert.True(UIManager.NoAds);
		Assert.Equal(1, PlayerPrefs.GetInt("noAds"));
		Assert.True(store.tick.activeSelf);
		Assert.False(store.priceText.activeSelf);
		// Once owned, the store button is disabled.
		Assert.False(store.button.GetComponent<Button>().enabled);
		// A payment is prepared again, but PurchaseNoAds must not use it. TestPaysNext staying
		// true proves no second charge was made. It is then cleared so later tests start without a
		// payment ready.
		UnityEngine.Purchasing.UnityPurchasing.TestPaysNext = true;
		store.PurchaseNoAds();
		Assert.True(UnityEngine.Purchasing.UnityPurchasing.TestPaysNext);
		UnityEngine.Purchasing.UnityPurchasing.TestPaysNext = false;
	}

	[Fact]
	public void RateReportABugLeaderboardAchievementsAndSignIn()
	{
		Commands game = Fresh.Launch(("shownIntro", 1));
		// Sign-in happens during launch, and the local user name appears on the settings sign-in
		// text.
		Assert.True(Social.localUser.authenticated);
		Assert.True(Logged("Social sign-in succeeded: Local User"));
		game.Run("click Settings");
		Assert.Equal("Local User", Commands.Find<Text>("SignInText").text);
		// Rate and ReportBug open URLs, and the social buttons open their screens. The asserts at
		// the end check all of this through log lines.
		game.Run("click Rate");
		game.Run("click ReportBug");
		game.Run("click SignIn");
		game.Run("click CloseSettings");
		game.Run("click Leaderboard");
		game.Run("click Achievements");
		Assert.True(Logged("OpenURL: https://play.google.com/store/apps/details?id=com.daldenia.bouncehouse"));
		Assert.True(Logged("OpenURL: mailto:support@bouncehouse.example?subject=Bug%20Report%20-%20Bounce%20House%201.0&body="));
		Assert.True(Logged("Social: leaderboard screen shown"));
		Assert.True(Logged("Social: achievements screen shown"));
	}
}
