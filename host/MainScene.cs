// The game scene, built in code as the engine would load it: every object a field of the game's
// scripts points at, the prefabs, the clips the code plays, and the buttons and toggles wired to
// the methods a player presses. Its parts: the menus and the in-round screens (here), the world
// (MainScene.World.cs), the characters, the goodie bag and the game-over screens
// (MainScene.Characters.cs).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class MainScene
{
	/// <summary>
	/// Builds the whole scene in code, starting with the canvas object that carries the UIManager,
	/// so that every later builder can reach that manager through ui and parent its screens under
	/// ui.transform.
	/// </summary>
	public static void Build()
	{
		GameObject canvasObject = Kit.Ui("Canvas", null);
		((RectTransform)canvasObject.transform).sizeDelta = new Vector2(800, 600);
		canvasObject.Add<Canvas>();
		UIManager ui = canvasObject.Add<UIManager>();
		Kit.Obj("EventSystem").Add<EventSystem>();

		// The camera is raised 3 units and pulled 10 back from the origin. It is tagged
		// MainCamera, which is the tag Unity uses for Camera.main.
		GameObject cameraObject = Kit.Obj("Main Camera", null, new Vector3(0, 3, -10));
		cameraObject.tag = "MainCamera";
		cameraObject.Add<Camera>();
		ui.mainCamera = cameraObject.Add<CinematicCamera>();
		// The CinematicCamera is added but switched off at the start. The intro built in
		// BuildGenderSelect only takes this camera's transform.
		ui.mainCamera.enabled = false;
		ui.UICamera = Kit.Obj("UICamera").Add<Camera>();

		// The camera fields must be set before these calls, because BuildMenus reads
		// ui.mainCamera.transform through BuildGenderSelect. If the camera lines came after, that
		// call would fail on null.
		BuildWorld(ui);
		BuildCharacters(ui);
		BuildMenus(ui);
	}

	static void BuildMenus(UIManager ui)
	{
		// The UIManager sits on the canvas object, so its transform is the canvas that all menus
		// hang under.
		Transform canvas = ui.transform;
		ui.advert = Kit.Obj("Advert").Add<Advert>();
		GameObject recorder = Kit.Obj("GifRecorder");
		ui.gifRecorder = recorder.Add<Record>();
		// The Record component gets a Recorder on the same GifRecorder object as its rec field.
		ui.gifRecorder.rec = recorder.Add<Moments.Recorder>();
		ui.closeCallStrings = new[] { "Close call!", "Phew!", "Whoa!" };
		ui.maxEnergy = 3;
		Text log = Kit.Label("Log", canvas);
		// The Logger writes into the Text of its own label, so the label and its text target are
		// one object.
		log.gameObject.Add<Logger>().text = log;
		Kit.Label("FPS", canvas).gameObject.Add<FPSCounter>();

		// The main menu.
		ui.startUI = Kit.Ui("StartUI", canvas);
		Transform menu = ui.startUI.transform;
		// Play goes through a lambda because StartGame takes a bool; this button passes false. The
		// other menu buttons bind parameterless methods directly.
		Kit.Button("Play", menu, () => ui.StartGame(false));
		Kit.Button("Tutorial", menu, ui.StartTutorial);
		Kit.Button("Settings", menu, ui.ShowSettingsMenu);
		Kit.Button("Leaderboard", menu, ui.ShowLeaderboard);
		Kit.Button("Achievements", menu, ui.ShowAchievements);
		ui.highScoreMainMenu = Kit.Label("BestDistance", Kit.Ui("HighScore", menu).transform);
		ui.coinText = Kit.AdvLabel("Candy", canvas);
		// The candy count shows on the menu and at game over (not in a round), the Characters button with it.
		ui.charSelectButton = Kit.Button("Characters", ui.coinText.transform, ui.ShowCharSelect, false).gameObject;
		// The New! badge is a child of the Characters button, so it shows and hides together with
		// that button.
		ui.newCharNotificationCircle = Kit.Label("NewCharacter", ui.charSelectButton.transform, "New!", false).gameObject;
		ui.gameOverScore = Kit.Label("Distance", canvas);
		// The game-over distance label carries both AdvText and DistanceUI on the same Text
		// object.
		ui.gameOverScore.gameObject.Add<AdvText>();
		ui.gameOverScore.gameObject.Add<DistanceUI>();

		BuildSettings(ui, canvas);
		BuildGenderSelect(ui, canvas);
		BuildHud(ui, canvas);

		// The message is on the window itself: the code finds it while the window is still hidden.
		ui.dialogWindow = Kit.Label("Dialog", canvas, "", false).gameObject;
		// The OK button is a child of the dialog window, so it is hidden and shown with the
		// window.
		Kit.Button("OK", ui.dialogWindow.transform, ui.HideDialogWindow);
	}

	static void BuildSettings(UIManager ui, Transform canvas)
	{
		ui.settingsUI = Kit.Ui("Settings", canvas, false);
		Transform t = ui.settingsUI.transform;
		SettingsScreen settings = ui.settingsUI.Add<SettingsScreen>();
		// Each toggle's bool is handed straight to a SettingsScreen property. For notifications
		// the bool means "disabled", so a toggle that is on turns notifications off.
		settings.soundToggle = Kit.Toggle("Sound", t, muted => settings.SoundMuted = muted);
		settings.musicToggle = Kit.Toggle("Music", t, muted => settings.MusicMuted = muted);
		settings.notificationsToggle = Kit.Toggle("Notifications", t, disabled => settings.NotificationsDisabled = disabled);
		settings.socialLoginText = Kit.Label("SignInText", t, "Sign in");
		Kit.Button("SignIn", t, ui.GooglePlayLogin);
		Kit.Button("Rate", t, ui.RateGame);
		Kit.Button("ReportBug", t, ui.ReportBug);
		Kit.Button("RestorePurchases", t, ui.RestorePurchases);
		Kit.Button("CloseSettings", t, () => ui.settingsUI.SetActive(false));

		GameObject feedback = Kit.Ui("Feedback", t);
		feedback.Add<InputField>();
		SaveInputToFile save = feedback.Add<SaveInputToFile>();
		save.thanksText = Kit.Label("Thanks", t, "Thank you!", false).gameObject;
		// The thanks label starts hidden and gets one animator state.
		Kit.States(save.thanksText, "TextFade:1");
		// After a note is sent the field comes back a little later for another one.
		Kit.Button("Send", t, save.SaveToFile).onClick.AddPersistentListener(feedback.Add<DelayedActivate>(), "StartActivation", 3f);

		GameObject store = Kit.Ui("Store", canvas, false);
		StoreScreen storeScreen = store.Add<StoreScreen>();
		// The store keeps the Image of the RemoveAds button, not the Button itself.
		storeScreen.button = Kit.Button("RemoveAds", store.transform, storeScreen.PurchaseNoAds).GetComponent<Image>();
		storeScreen.priceText = Kit.Label("Price", store.transform).gameObject;
		storeScreen.priceText.Add<PurchasePrice>().productID = "com.daldenia.bouncehouse.removeads";
		storeScreen.tick = Kit.Ui("Tick", store.transform, false);
		Kit.Button("Restore", store.transform, ui.RestorePurchases);
		Kit.Button("CloseStore", store.transform, () => store.SetActive(false));
		// The store is opened from a button on the settings screen and closed by its own button.
		// Both lambdas capture the same local store object.
		Kit.Button("Store", t, () => store.SetActive(true));

		GameObject languages = Kit.Ui("Languages", canvas, false);
		LanguageScreen languageScreen = Kit.Ui("List", languages.transform).Add<LanguageScreen>();
		// The language button built inside this block has no parent and is kept as
		// languageButtonPrefab for the LanguageScreen.
		using (Engine.MakingPrefabs())
		{
			Button b = Kit.Button("LanguageButton", null, null);
			Kit.Label("Name", b.transform);
			// The click is added as a persistent listener aimed at the button's own
			// LanguageButton. The call therefore belongs to the prefab, rather than being a
			// runtime listener on this one instance.
			b.onClick.AddPersistentListener(b.gameObject.Add<LanguageButton>(), "ChangeLanguage");
			languageScreen.languageButtonPrefab = b.gameObject;
		}
		Kit.Button("Language", t, () => languages.SetActive(true));

		ui.notificationsEnableWindow = Kit.Ui("NotificationsRequest", canvas, false);
		Kit.Button("Enable", ui.notificationsEnableWindow.transform, () => { settings.notificationsToggle.isOn = false; settings.NotificationsDisabled = false; ui.notificationsEnableWindow.SetActive(false); });
		Kit.Button("NotNow", ui.notificationsEnableWindow.transform, () => ui.notificationsEnableWindow.SetActive(false));
	}

	static void BuildGenderSelect(UIManager ui, Transform canvas)
	{
		ui.genderSelectScreen = Kit.Ui("GenderSelect", canvas, false);
		GameObject screen = ui.genderSelectScreen;
		screen.Add<CanvasGroup>();
		GenderSelectScreen gender = screen.Add<GenderSelectScreen>();
		// The three exit clips do not play on their own; the code has to start one of them.
		Kit.Clips(screen, "ExitGenderSelectM:0.5", "ExitGenderSelectF:0.5", "ExitGenderSelectC:0.5").playAutomatically = false;
		foreach (AnimationState clip in screen.GetComponent<Animation>())
		{
			clip.clip.AddEvent(Kit.Event("EndAnimation", 0.5f));
		}
		gender.ribbonAnimator = Kit.States(Kit.Ui("Ribbon", screen.transform), "RibbonIdle:1", "RibbonEnd:0.5");
		gender.selectedCharacterNode = Kit.Obj("SelectedCharacter", screen.transform).transform;
		string[] names = { "Char M", "Char F", "Char C" };
		gender.characters = new Transform[3];
		gender.characterAnim = new Animation[3];
		// The three characters are placed at x = i * 2 - 2, which gives -2, 0 and 2.
		for (int i = 0; i < 3; i++)
		{
			gender.characters[i] = Kit.Obj(names[i], screen.transform, new Vector3(i * 2 - 2, 0, 0)).transform;
			gender.characterAnim[i] = Kit.Clips(gender.characters[i].gameObject, "Idle:1");
			// choice copies i so each button's lambda keeps its own index. If the lambda captured
			// i directly, every button would see the final value, 3, after the loop ends.
			int choice = i;
			Kit.Button(new[] { "Male", "Female", "Cactus" }[i], screen.transform, () => gender.SelectGender(choice));
		}

		ui.introRoot = Kit.Obj("Intro", null, false);
		IntroAnimation2 intro = ui.introRoot.Add<IntroAnimation2>();
		// The intro object starts inactive with one state per character.
		Kit.States(ui.introRoot, "Intro_WorldsLongest_Jack:4", "Intro_WorldsLongest_Jill:4", "Intro_WorldsLongest_Cactus:4");
		intro.cameraTransform = ui.mainCamera.transform;
		intro.cameraStartTransform = Kit.Obj("IntroCameraStart", ui.introRoot.transform, new Vector3(0, 3, -12)).transform;
		intro.introTapUI = Kit.Label("IntroTapToPlay", canvas, "Tap to play", false).gameObject;
	}

	static void BuildHud(UIManager ui, Transform canvas)
	{
		ui.gameUI = Kit.Ui("GameUI", canvas, false);
		Transform hud = ui.gameUI.transform;
		// scoreText is an array that holds one label, which is parented under a hidden ScoreUI.
		ui.scoreText = new[] { Kit.AdvLabel("Score", Kit.Ui("ScoreUI", hud, false).transform) };
		ui.sessionCoinText = Kit.AdvLabel("SessionCandy", hud);
		ui.comboText = Kit.AdvLabel("Combo", hud);
		ui.timeText = Kit.Label("Time", hud);
		ui.gameScoreUI = Kit.States(Kit.Ui("GameScore", hud), "ScoreIdle:1", "ScoreInit:0.5");

		GameObject round = Kit.Ui("RoundNumber", hud, false);
		ui.roundNumberText = Kit.AdvLabel("Round", round.transform);
		ui.lastRoundText = Kit.Label("LastRound", round.transform);
		ui.roundProgressUI = Kit.Image("RoundProgress", round.transform);
		ui.checkpointUI = Kit.Ui("Checkpoint", round.transform);
		GameObject newRound = Kit.Ui("NewRound", hud);
		ui.newRoundAnim = Kit.Clips(newRound, "RoundStarUI:1", "RoundStarUI-Default:1", "RoundComplete:1");
		ui.newRoundAnim.playAutomatically = false;
		ui.newRoundText = Kit.Label("NewRoundNumber", newRound.transform);
		ui.fireworks = Kit.Particles("Fireworks", hud, 1f, false);

		ui.levelProgress = Kit.Image("LevelProgress", hud).gameObject.Add<ProgressBar>();
		// The level bar counts up to 10.
		ui.levelProgress.maxValue = 10;
		ui.inflationMeter = Kit.Image("Inflation", hud).gameObject.Add<ProgressBar>();

		ui.pauseButton = Kit.Toggle("Pause", hud, null, false);
		// isOn is set before the listener is added, so this assignment does not call Pause. After
		// this point any change of value calls Pause, and the bool is ignored.
		ui.pauseButton.isOn = true;
		ui.pauseButton.onValueChanged.AddListener(on => ui.Pause());
		ui.pauseMenu = Kit.Ui("PauseMenu", canvas, false);
		Kit.Button("Resume", ui.pauseMenu.transform, ui.Resume);
		Kit.Button("Menu", ui.pauseMenu.transform, () => ui.Restart(false));
		Kit.Label("PauseTip", ui.pauseMenu.transform).gameObject.Add<FormatLocString>().formatString = "TIP: {0}";
		ui.pauseMenu.transform.Find("PauseTip").GetComponent<FormatLocString>().arg = "Keep the castle inflated!";

		ui.tapUI = (RectTransform)Kit.Ui("TapUI", canvas, false).transform;
		Kit.States(ui.tapUI.gameObject, "TapUI:1");
		ui.tapUI.gameObject.Add<CanvasGroup>();
		ui.cutSceneBars = Kit.Ui("CutSceneBars", canvas, false);
		ui.maleHeroAppearUI = Kit.Label("HeroAppearsM", canvas, "Here comes Jack!", false).gameObject;
		ui.femaleHeroAppearUI = Kit.Label("HeroAppearsF", canvas, "Here comes Jill!", false).gameObject;

		GameObject energy = Kit.Label("EnergyMode", hud, "Energy mode!", false).gameObject;
		ui.energyDrinkActivationObjects = new System.Collections.Generic.List<GameObject> { energy };
		using (Engine.MakingPrefabs())
		{
			// Built as a prefab with no parent. MainModule is a handle onto the particle system,
			// so setting playOnAwake through the local copy changes the system itself, and every
			// copy starts playing when it is created.
			ParticleSystem drinkEffect = Kit.Particles("EnergyDrinkEffect", null, 0.5f);
			ParticleSystem.MainModule drinkMain = drinkEffect.main;
			drinkMain.playOnAwake = true;
			ui.energyDrinkEffect = drinkEffect.gameObject;
		}

		ui.questUI = Kit.Ui("Quest", hud).Add<Quest>();
		Transform quest = ui.questUI.transform;
		Kit.Ui("Backing", quest, false);
		ui.questUI.text = Kit.Label("QuestText", quest);
		ui.questUI.countText = Kit.AdvLabel("QuestCount", quest);
		ui.questUI.progressBar = Kit.Image("QuestProgress", quest).gameObject.Add<ProgressBar>();
		Kit.Clips(quest.gameObject, "Quest:2", "QuestSlideIn:0.5", "QuestFail:0.5", "QuestComplete:1", "QuestProgress:0.5").playAutomatically = false;
		// The five quests are listed in this order. Only the StealCandy quest sets singleRound, to
		// false.
		ui.questUI.quests = new System.Collections.Generic.List<Quest.QuestData>
		{
			new Quest.QuestData { type = Quest.QuestEvent.BounceKid, max = 3, reward = 20 },
			new Quest.QuestData { type = Quest.QuestEvent.PopBalloon, max = 5, reward = 30 },
			new Quest.QuestData { type = Quest.QuestEvent.BounceKid, max = 15, reward = 40 },
			new Quest.QuestData { type = Quest.QuestEvent.StealCandy, max = 20, singleRound = false, reward = 50 },
			new Quest.QuestData { type = Quest.QuestEvent.CloseCalls, max = 3, reward = 60 }
		};

		GameObject combo = Kit.Obj("ComboEffect");
		ui.comboEffect = combo.Add<ComboEffect>();
		ui.comboEffect.countText = Kit.Obj("Count", combo.transform, false).Add<TextMesh>();
		Kit.Clips(ui.comboEffect.countText.gameObject, "ComboCounter:0.5").playAutomatically = false;
		ui.comboEffect.countText2 = Kit.Obj("CountShadow", combo.transform).Add<TextMesh>();
		ui.comboEffect.tick = Kit.Obj("Tick", combo.transform, false);
		ui.comboEffect.effects = new System.Collections.Generic.List<ComboEffect.ComboTierElement>();
		// Combo tiers need counts of 2, 5 and 10. Each tier earns i * 2 + 1 candy, which gives 1,
		// 3 and 5.
		int[] counts = { 2, 5, 10 };
		for (int i = 0; i < counts.Length; i++)
		{
			// Each tier has an inactive effect object named after its count, such as Combo5, with
			// its own unlock particles.
			GameObject effect = Kit.Obj("Combo" + counts[i], combo.transform, false);
			Kit.Clips(effect, "Combo1:0.5").playAutomatically = false;
			GameObject unlock = Kit.Particles("Unlock" + counts[i], combo.transform, 0.5f, false).gameObject;
			ui.comboEffect.effects.Add(new ComboEffect.ComboTierElement { effect = effect, unlock = unlock, requiredCount = counts[i], candyEarned = i * 2 + 1 });
		}

		GameObject closeCall = Kit.Obj("CloseCall", null, false);
		// The close-call Animation is created with no clips. Its default clip is set on the next
		// line, and playAutomatically is turned off so it waits to be played.
		ui.closeCallUI = Kit.Clips(closeCall);
		ui.closeCallUI.clip = Kit.Clip("Anim:1");
		ui.closeCallUI.playAutomatically = false;
		// The text goes when its "Anim" ends.
		closeCall.Add<DestroyAfterAnimation>().disable = true;
		Kit.Obj("Text", closeCall.transform).Add<TextMesh>();
		Kit.Particles("Sparks", closeCall.transform, 0.5f);
	}
}
