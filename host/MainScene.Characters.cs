// The characters part of the game scene: character and hat prefabs, character selection, the
// goodie bag, and the continue, game-over and share screens.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
	/// <summary>
	/// The canvas is the UIManager's own transform. The prefabs are built first, inside the prefab
	/// scope, and the screens come after it closes, in this order as canvas children.
	/// </summary>
	static void BuildCharacters(UIManager ui)
	{
		Transform canvas = ui.transform;
		using (Engine.MakingPrefabs())
		{
			BuildCharacterPrefabs(ui);
			// The bag is kept only as a prefab in goodieBagPrefab. The empty GoodieBagNode made
			// below is a separate canvas child.
			ui.goodieBagPrefab = BuildGoodieBag();
		}
		BuildCharSelect(ui, canvas);
		BuildContinueScreen(ui, canvas);
		BuildGameOverScreen(ui, canvas);
		ui.goodieBagNode = Kit.Ui("GoodieBagNode", canvas).transform;
		BuildShareWindow(ui, canvas);
		Kit.Obj("Everyplay").Add<EveryplayThumbnailManager>();
	}

	// Hats, faces, kill effects, environments and the heroes themselves (all prefabs).
	static void BuildCharacterPrefabs(UIManager ui)
	{
		// Accessory 0 is the "no hat" slot; 1 to 3 are the Pirate's, Astronaut's and Robot's
		// own hats, the rest are worn by nobody by default.
		ui.accessories = new List<GameObject> { null };
		// Six hats follow the null slot, so accessories holds seven entries, with indexes 0 to 6.
		// This list must be filled before any Hero call, because Hero looks hats up by index.
		foreach (string hat in new[] { "PirateHat", "SpaceHelmet", "Antenna", "Cap", "PartyHat", "Crown" })
		{
			// A null head makes each hat a root object, rather than a child of a head.
			ui.accessories.Add(Hat(hat, null));
		}

		// One set of male and female assets is shared by the hero prefab and its CharData. The
		// prefab itself is built only with the male mesh and skin.
		Mesh maleMesh = new Mesh { name = "BodyMale" };
		Mesh femaleMesh = new Mesh { name = "BodyFemale" };
		Texture2D maleSkin = Tex("SkinMale");
		Texture2D femaleSkin = Tex("SkinFemale");
		GameObject maleFace = FacePrefab("FaceMale");
		GameObject femaleFace = FacePrefab("FaceFemale");

		// These effect and environment objects are created once and shared by several characters
		// below.
		GameObject confetti = KillEffect("Confetti");
		GameObject sparks = KillEffect("Sparks");
		GameObject park = EnvironmentPrefab("Park");

		// Each entry's index in this list identifies the character. Jill appears both as the
		// hero's female name and as a separate last entry with her own look.
		ui.playerChars = new List<UIManager.CharData>
		{
			// The first two are always unlocked: the hero (Jack, or Jill when female) and Cactus.
			new UIManager.CharData
			{
				// Jack's prefab gets hat index 0, so Hero puts no hat on it.
				prefab = Hero("Jack", maleMesh, maleSkin, 0, ui), category = 0, rarity = 0, hat = 0,
				maleName = "Jack", femaleName = "Jill", maleMesh = maleMesh, femaleMesh = femaleMesh,
				maleTexture = maleSkin, femaleTexture = femaleSkin, maleFace = maleFace, femaleFace = femaleFace,
				killEffect = confetti, environment = park
			},
			OtherHero("Cactus", 0, 0, 0, confetti, null, ui),
			OtherHero("Pirate", 1, 0, 1, confetti, EnvironmentPrefab("Beach"), ui),
			OtherHero("Astronaut", 1, 1, 2, sparks, EnvironmentPrefab("Space"), ui),
			OtherHero("Robot", 2, 2, 3, sparks, null, ui),
			OtherHero("Jill", 0, 0, 0, confetti, null, ui)
		};
	}

	// A hero of one look for both genders: its own mesh, skin and face.
	static UIManager.CharData OtherHero(string name, int category, int rarity, int hat, GameObject killEffect, GameObject environment, UIManager ui)
	{
		// One face serves both gender slots. The gender names, meshes and textures are left unset
		// for these characters.
		GameObject face = FacePrefab("Face" + name);
		return new UIManager.CharData
		{
			prefab = Hero(name, new Mesh { name = "Body" + name }, Tex("Skin" + name), hat, ui),
			category = category, rarity = rarity, hat = hat, maleFace = face, femaleFace = face,
			killEffect = killEffect, environment = environment
		};
	}

	static GameObject Hero(string name, Mesh mesh, Texture2D skin, int hat, UIManager ui)
	{
		// The root carries Player and CharSelectPlayer. Under it sits a Pivot that holds the body,
		// head and limbs, and a separate Trail object.
		GameObject hero = Kit.Obj(name);
		Player player = hero.Add<Player>();
		player.isPlayer = true;
		hero.Add<CharSelectPlayer>();
		// The six clip names here include the "Wave", "Jump" and "Spin" clips that
		// CharacterSelection.featureAnimations names. Turning off playAutomatically stops any of
		// them from starting by itself.
		Kit.Clips(hero, "BaseCharSelect:1", "BaseIdleAnimation:2", "BaseIdlePose:1", "Wave:1.5", "Jump:1", "Spin:1").playAutomatically = false;

		player.pivotNode = Kit.Obj("Pivot", hero.transform).transform;
		SkinnedMeshRenderer body = Kit.Obj("Body", player.pivotNode).Add<SkinnedMeshRenderer>();
		body.sharedMesh = mesh;
		// Each hero gets its own material instance, named after the hero, with its skin texture
		// assigned next.
		body.sharedMaterial = new Material(Shader.Find("Custom/WrapLambert")) { name = name + "Material" };
		body.sharedMaterial.mainTexture = skin;
		player.headNode = Kit.Obj("Head", player.pivotNode, new Vector3(0, 1.2f, 0)).transform;
		player.headNode.gameObject.Add<SimpleHeadLook>().blendAmt = 0.5f;
		foreach (string limb in new[] { "ArmL", "ArmR", "LegL", "LegR" })
		{
			// The x position comes from the last letter and the height from the prefix. For
			// example, ArmL sits at (-0.3, 0.8, 0) and LegR at (0.3, 0.2, 0).
			GameObject o = Kit.Obj(limb, player.pivotNode, new Vector3(limb.EndsWith("L") ? -0.3f : 0.3f, limb.StartsWith("Arm") ? 0.8f : 0.2f, 0));
			o.Add<Rigidbody>();
			o.Add<CharacterJoint>();
			o.Add<LimbStretchHack>();
		}
		// The trail object starts inactive.
		player.trail = Kit.Obj("Trail", hero.transform, false).Add<TrailRenderer>();
		player.trail.gameObject.Add<DisableTrailOnStop>();

		// The prefab wears its own hat; kids dressed as this character copy it.
		if (hat > 0)
		{
			// The hat is rebuilt by name under the head, not copied from the accessory prefab. For
			// the Pirate, hat 1 gives a fresh "PirateHat". The index must be between 1 and 6 or
			// the list lookup throws.
			player.headObjects.Add(Hat(ui.accessories[hat].name, player.headNode).transform);
		}
		return hero;
	}

	static GameObject Hat(string name, Transform head)
	{
		GameObject hat = Kit.Obj(name, head);
		hat.Add<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/WrapLambert")) { name = name };
		return hat;
	}

	// A face: its renderer shows one of three textures (the third is the locked look).
	static GameObject FacePrefab(string name)
	{
		GameObject face = Kit.Obj(name);
		Face f = face.Add<Face>();
		// Textures are stored in the order Happy, Hit, Locked. Index 0 becomes the material's
		// starting texture.
		f.textures = new Texture[] { Tex(name + "Happy"), Tex(name + "Hit"), Tex(name + "Locked") };
		Material material = new Material(Shader.Find("Unlit/Transparent")) { name = name };
		material.mainTexture = f.textures[0];
		face.Add<MeshRenderer>().sharedMaterial = material;
		return face;
	}

	static GameObject KillEffect(string name)
	{
		// This overrides Kit.Particles' default: the effect plays once on appearing, for 0.5
		// seconds, without looping.
		ParticleSystem ps = Kit.Particles(name, null, 0.5f);
		ParticleSystem.MainModule main = ps.main;
		main.playOnAwake = true;
		main.loop = false;
		main.duration = 0.5f;
		ps.gameObject.Add<DeathEffect>();
		ps.gameObject.Add<ParticleSystemAutoDestroy>();
		return ps.gameObject;
	}

	static GameObject EnvironmentPrefab(string name)
	{
		GameObject environment = Kit.Obj(name);
		// The backdrop stands 20 units behind the environment's origin along z.
		Kit.Obj("Backdrop", environment.transform, new Vector3(0, 0, 20)).Add<MeshRenderer>();
		return environment;
	}

	static Texture2D Tex(string name)
	{
		// Each texture is a blank 4×4; only its name tells one from another.
		return new Texture2D(4, 4) { name = name };
	}

	static Sprite SpriteOf(string name)
	{
		// The sprite covers the whole 4×4 texture, with its pivot in the centre.
		return Sprite.Create(Tex(name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
	}

	// The goodie bag (a prefab, opened from the game-over screen): feed it candy, tap the piñata.
	static GameObject BuildGoodieBag()
	{
		GameObject bag = Kit.Ui("GoodieBag", null);
		// The bag is active but fully transparent while its alpha is 0.
		bag.Add<CanvasGroup>().alpha = 0f;
		ShakerMaker shaker = bag.Add<ShakerMaker>();
		Transform t = bag.transform;

		GameObject machine = Kit.Ui("CandyMachine", t);
		shaker.shakerMakerAnim = Kit.Clips(machine, "FeedCandy:1");
		shaker.shakerMakerAnim.playAutomatically = false;
		// 25 candies at -40 each: a bag costs 1000.
		shaker.candyPFX = Kit.Particles("CandyPFX", machine.transform, 0.5f, false);
		// A negative amount makes each candy particle take coins away rather than add them.
		shaker.candyPFX.gameObject.Add<AddCoins>().amt = -40;

		// The listeners of these buttons name ShakerMaker methods as strings. Renaming such a
		// method breaks the wiring without a compile error.
		shaker.feedButton = PrefabButton("Feed", t, shaker, "Feed").gameObject;
		Kit.Image("FeedCandyIcon", shaker.feedButton.transform);
		// The price label is written from ShakerMaker.cost once, when the bag is built.
		Kit.Label("FeedPrice", shaker.feedButton.transform, ShakerMaker.cost.ToString());

		shaker.pinata = Kit.Ui("Pinata", t, false);
		// The piñata starts hidden. Its tap calls the shaker's "OpenPinata" method by name.
		shaker.pinata.Add<QuicktimeEvent>().onTap.AddPersistentListener(shaker, "OpenPinata");

		// The selected character node is this button's own transform.
		shaker.selectedCharNode = PrefabButton("SelectNewChar", t, shaker, "SelectNewChar").transform;
		shaker.againButton = PrefabButton("AnotherBag", t, shaker, "OpenNewGoodieBag", false).gameObject;
		shaker.shareButton = PrefabButton("ShareScreenshot", t, shaker, "ShareScreenshot", false).gameObject;
		shaker.backButton = PrefabButton("GoodieBagBack", t, shaker, "Hide").gameObject;
		// The SlideIn node has two states, SlideIn and SlideOut, of 0.5 seconds each.
		shaker.slideInAnimator = Kit.States(Kit.Ui("SlideIn", t), "SlideIn:0.5", "SlideOut:0.5");
		shaker.unlockText = Kit.AdvLabel("UnlockText", t, "", false);
		return bag;
	}

	/// <summary>
	/// Object here is UnityEngine.Object. The button gets no code listener, only the persistent one
	/// naming the method.
	/// </summary>
	static Button PrefabButton(string name, Transform parent, Object target, string method, bool active = true)
	{
		Button b = Kit.Button(name, parent, null, active);
		b.onClick.AddPersistentListener(target, method);
		return b;
	}

	static void BuildCharSelect(UIManager ui, Transform canvas)
	{
		// The screen starts inactive and fully transparent.
		GameObject screen = Kit.Ui("CharacterSelect", canvas, false);
		Transform t = screen.transform;
		ui.charSelectUI = screen.Add<CanvasGroup>();
		ui.charSelectUI.alpha = 0f;
		CharacterSelection selection = screen.Add<CharacterSelection>();
		using (Engine.MakingPrefabs())
		{
			// The shadow and unlock effect are root objects made inside the prefab scope, not
			// children of the screen.
			selection.shadow = Kit.Obj("CharShadow");
			selection.shadow.Add<MeshRenderer>();
			selection.unlockPFX = Kit.Particles("UnlockPFX", null, 1f).gameObject;
			ParticleSystem.MainModule main = selection.unlockPFX.GetComponent<ParticleSystem>().main;
			// The unlock effect plays as soon as it appears.
			main.playOnAwake = true;
		}

		selection.rareCharBG = Kit.Image("RareBackground", t, false);
		selection.charListNode = Kit.Obj("CharList", t).transform;
		selection.hatListNode = Kit.Obj("HatList", t, false).transform;
		// The focused character sits at (0, -40, -40) relative to the screen.
		selection.focusedObjectNode = Kit.Obj("FocusedCharacter", t, new Vector3(0, -40, -40)).transform;
		selection.charNameText = Kit.Label("CharName", t);
		selection.levelText = Kit.Label("Level", t);
		selection.featureAnimations = new[] { "Wave", "Jump", "Spin" };

		// Done calls Hide(true) and the back button calls Hide(false); both close through the same
		// method.
		selection.doneButton = Kit.Button("Done", t, () => selection.Hide(true));
		Kit.Button("CharSelectBack", t, () => selection.Hide(false));
		selection.hatButton = Kit.Button("Hats", t, selection.EnableHatMode);
		// Both toggles report their new value to the same SetGender handler.
		selection.maleToggle = Kit.Toggle("MaleToggle", t, selection.SetGender);
		selection.femaleToggle = Kit.Toggle("FemaleToggle", t, selection.SetGender);

		// priceText is a container object, starting hidden, that holds the price label and the Buy
		// button.
		selection.priceText = Kit.Ui("Price", t, false);
		Kit.Label("PriceText", selection.priceText.transform);
		Kit.Button("Buy", selection.priceText.transform, selection.UnlockSelectedCharacter);

		selection.categoryText = new List<Text>();
		string[] categories = { "Classic", "Adventure", "Future" };
		for (int i = 0; i < categories.Length; i++)
		{
			// The loop index is copied first. Without the copy, every tab's lambda would share i
			// and call SelectCategory(3) once the loop ends.
			int category = i;
			Button tab = Kit.Button(categories[i], t, () => selection.SelectCategory(category));
			// The tab's highlighted sprite also becomes its starting image.
			tab.spriteState = new SpriteState { highlightedSprite = SpriteOf(categories[i] + "Tab"), pressedSprite = SpriteOf(categories[i] + "TabSelected") };
			tab.GetComponent<Image>().sprite = tab.spriteState.highlightedSprite;
			selection.categoryButtons.Add(tab);
			// categoryButtons and categoryText are filled in step, so index 0, 1 or 2 refers to
			// the same category in both lists.
			selection.categoryText.Add(Kit.Label(categories[i] + "Count", tab.transform));
		}
	}

	static void BuildContinueScreen(UIManager ui, Transform canvas)
	{
		// The continue screen starts inactive, with a single 1-second ContinueCountdown state.
		ui.continueUI = Kit.Ui("ContinueScreen", canvas, false);
		Transform t = ui.continueUI.transform;
		ContinueScreen screen = ui.continueUI.Add<ContinueScreen>();
		Kit.States(ui.continueUI, "ContinueCountdown:1");
		Kit.Label("ContinueTitle", t, "Continue?");
		screen.countdownText = Kit.AdvLabel("Countdown", t);
		screen.continueButton = Kit.Button("WatchAd", t, screen.WatchAd);
		screen.payButton = Kit.Button("PayCandy", t, screen.PayCoins);
		// The pay price is a fixed "50" label, not read from code.
		Kit.Label("PayPrice", screen.payButton.transform, "50");
		Kit.Button("SkipTime", t, screen.SkipTime);
		Kit.Button("NoThanks", t, screen.Close);
	}

	static void BuildGameOverScreen(UIManager ui, Transform canvas)
	{
		ui.gameOverUI = Kit.Ui("GameOverScreen", canvas, false);
		Transform t = ui.gameOverUI.transform;
		GameOverScreen screen = ui.gameOverUI.Add<GameOverScreen>();
		// States is called with no specs, so only the Animator is created. GameOverIn is then
		// added with a CheckShowInterstitial event at 1 second, the clip's end.
		Animator animator = Kit.States(ui.gameOverUI);
		animator.AddState("GameOverIn", 1f, Kit.Event("CheckShowInterstitial", 1f));
		Kit.Ui("SessionCoins", t);
		ui.gameOverNewTopScore = Kit.Label("NewBest", t, "New best!", false).gameObject;
		screen.candyText = Kit.Label("CandyTotal", t);
		screen.sessionCandyText = Kit.AdvLabel("SessionCandyGain", t);
		screen.sessionCandyPFX = CandyPFX("SessionCandyPFX", t);
		screen.doubleCandyPFX = CandyPFX("DoubleCandyPFX", t);
		screen.thumbnailImage = Kit.Ui("ScreenshotThumbnail", t).Add<RawImage>();
		screen.tipStrings = new[] { "Tap to slam down on the kids!", "Slam kids in a row for a combo.", "Keep the castle inflated!", "Feed the goodie bag to win a new character." };

		// The goodie bag: its button once there is candy enough, else the progress toward it.
		GameObject bagReady = Kit.Ui("GoodieBagReady", t, false);
		// Each node array holds one entry. The open-bag button starts inactive inside a node that
		// also starts inactive.
		screen.goodieBagNodes = new[] { bagReady };
		screen.shakerMakerButton = Kit.Button("OpenGoodieBag", bagReady.transform, ui.ShowGoodieBagScreen, false).gameObject;
		GameObject bagProgressNode = Kit.Ui("GoodieBagProgress", t, false);
		screen.goodieBagProgressNodes = new[] { bagProgressNode };
		screen.goodieBagProgress = ProgressUpdater("GoodieBagBar", bagProgressNode.transform, "{0}/" + ShakerMaker.cost);
		// The bar's maximum equals the bag's cost, so the bar fills exactly when the candy reaches
		// that cost.
		screen.goodieBagProgress.progressBar.maxValue = ShakerMaker.cost;

		// The daily gift: its reward pays out in candy; the doubled gift (free without ads) beside it,
		// shown while its offer plays, its candy worth ten each (the range is the gift's total / 10).
		screen.doubleGiftNode = Kit.Ui("DoubleGift", t);
		// The object pairings below follow: the count text is bound to both offer states,
		// TakeDoubleGift only to DoubleGift-FreeWithIAP, and WatchAdDoubleGift only to
		// DoubleDailyGift.
		Animator doubleGift = Kit.States(screen.doubleGiftNode, "DoubleGiftIdle:1", "DoubleGift-FreeWithIAP:1", "DoubleDailyGift:1");
		Text doubleGiftCount = Kit.Label("DoubleGiftCountText", screen.doubleGiftNode.transform, "", false);
		// The free doubled reward sits under the hidden count text, with a 20 to 40 range and a
		// worth of 10 each.
		ui.freeDoubleDailyGift = Reward("FreeDoubleGift", doubleGiftCount.transform, new Vector2(20, 40), 10);
		// Taking the free gift only switches its reward object on.
		Button takeDoubleGift = Kit.Button("TakeDoubleGift", screen.doubleGiftNode.transform, () => ui.freeDoubleDailyGift.gameObject.SetActive(true), false);
		Button watchAdDoubleGift = Kit.Button("WatchAdDoubleGift", screen.doubleGiftNode.transform, screen.DoubleDailyGift, false);
		doubleGift.ShowIn("DoubleGift-FreeWithIAP", doubleGiftCount.gameObject);
		doubleGift.ShowIn("DoubleDailyGift", doubleGiftCount.gameObject);
		doubleGift.ShowIn("DoubleGift-FreeWithIAP", takeDoubleGift.gameObject);
		doubleGift.ShowIn("DoubleDailyGift", watchAdDoubleGift.gameObject);
		// The daily reward has a 20 to 40 range and a worth of 1, and is marked with dailyReward.
		CandyReward giftReward = Reward("DailyGiftReward", t, new Vector2(20, 40));
		giftReward.dailyReward = true;
		// No listener is passed here, so the two below are the button's only ones, and they run in
		// the order added.
		Button giftButton = Kit.Button("DailyGift", t, null, false);
		DailyGift gift = giftButton.gameObject.Add<DailyGift>();
		gift.rewardObject = giftReward.gameObject;
		// The offer shows first, so that the gift's reward finds the count text to write the doubled figure in.
		giftButton.onClick.AddListener(screen.CheckShowDoubleGift);
		giftButton.onClick.AddListener(gift.GiveReward);
		screen.dailyGiftButton = giftButton.gameObject;

		// The double-candy offer (shown by the Animator's "doubleCandy").
		screen.doubleCandySubUI = Kit.Ui("DoubleCandyOffer", t, false);
		Transform offer = screen.doubleCandySubUI.transform;
		screen.doubleCandyText = Kit.Label("DoubleCandyAmount", offer);
		screen.doubleCandyText2 = Kit.Label("DoubleCandyAmount2", offer);
		// DoubleCandy and CloseDoubleCandy are not kept in fields; only their click handlers tie
		// them to the screen.
		Kit.Button("DoubleCandy", offer, screen.DoubleEarnedCoins);
		Kit.Button("CloseDoubleCandy", offer, screen.CloseDoubleCandyScreen);

		// The completed quest (shown by the Animator's "questComplete").
		screen.questProgressSubUI = Kit.Ui("QuestResult", t, false);
		Transform quest = screen.questProgressSubUI.transform;
		screen.questText = Kit.Label("QuestResultText", quest);
		screen.questRewardText = Kit.Label("QuestReward", quest);
		screen.questProgress = ProgressUpdater("QuestResultBar", quest, "{0}/{1}");
		// The quest reward falls as pieces worth 10 candy each (GameOverScreen sets reward / 10 of them).
		screen.questCandyReward = Reward("QuestCandy", quest, Vector2.zero, 10);
		// questComplete drives two objects, the result panel and its candy reward.
		animator.ShowWhile("doubleCandy", screen.doubleCandySubUI);
		animator.ShowWhile("questComplete", screen.questProgressSubUI);
		animator.ShowWhile("questComplete", screen.questCandyReward.gameObject);

		// The slider for the rest: a tip, the timers, or the rate prompt.
		screen.otherSlider = Kit.Ui("OtherSlider", t, false);
		// The slider holds three sub-screens, the tip, the timers and the rate prompt, and each
		// starts inactive.
		Transform slider = screen.otherSlider.transform;
		screen.tipSubUI = Kit.Ui("Tip", slider, false);
		Kit.Label("TipText", screen.tipSubUI.transform);
		screen.questTimerSubUI = Kit.Ui("Timers", slider, false);
		screen.giftTimerText = Kit.Label("GiftTimer", screen.questTimerSubUI.transform);
		screen.questTimerIcon = Kit.Ui("QuestTimerIcon", screen.questTimerSubUI.transform);
		screen.questTimerText = Kit.Label("QuestTimer", screen.questTimerSubUI.transform);
		screen.rateGameSubUI = Kit.Ui("RatePrompt", slider, false);
		Kit.Label("RateText", screen.rateGameSubUI.transform, "Enjoying the game?");
		Kit.Button("RateGame", screen.rateGameSubUI.transform, ui.RateGame);

		// The replay: its panel shows at game over; a click opens the share window.
		GameObject replayPanel = Kit.Ui("ReplayPanel", t, false);
		// A Frame object sits between the panel and the thumbnail.
		GameObject thumbnail = Kit.Ui("ReplayThumbnail", Kit.Ui("Frame", replayPanel.transform).transform);
		ui.replayThumbnail = thumbnail.Add<RawImage>();
		thumbnail.Add<MomentsRawImage>();
		// The Button is added without an Image, and its click is a code listener, not a persistent
		// one.
		thumbnail.Add<Button>().onClick.AddListener(ui.ShowShareWindow);

		// The double-candy offer covers Play Again until it is taken or closed.
		animator.ShowWhile("!doubleCandy", Kit.Button("PlayAgain", t, screen.PlayPressed).gameObject);
	}

	// Two candy effects, each candy that lands adding to the total; the second (for large amounts,
	// worth more a candy) under the first, which starts hidden.
	static ParticleSystem[] CandyPFX(string name, Transform parent)
	{
		// Index 0 is the hidden outer effect and index 1 its child. Neither AddCoins has its
		// amount set here.
		ParticleSystem first = Kit.Particles(name, parent, 1f, false);
		first.gameObject.Add<AddCoins>();
		ParticleSystem second = Kit.Particles(name + "2", first.transform, 1f);
		second.gameObject.Add<AddCoins>();
		return new[] { first, second };
	}

	/// <summary>
	/// Each particle of the effect adds the reward's worth. For example, QuestCandy with worth 10
	/// adds 10 per landed piece, and the range and text sit on the same hidden object.
	/// </summary>
	static CandyReward Reward(string name, Transform parent, Vector2 range, int worth = 1)
	{
		GameObject o = Kit.Ui(name, parent, false);
		CandyReward reward = o.Add<CandyReward>();
		reward.candyRange = range;
		reward.candyMultiplier = worth;
		reward.text = Kit.AdvLabel(name + "Amount", o.transform);
		ParticleSystem ps = Kit.Particles(name + "PFX", o.transform, 1f);
		ps.gameObject.Add<AddCoins>().amt = worth;
		reward.pfx = new List<ParticleSystem> { ps };
		return reward;
	}

	static ProgressBarUpdater ProgressUpdater(string name, Transform parent, string format)
	{
		ProgressBarUpdater updater = Kit.Ui(name, parent).Add<ProgressBarUpdater>();
		// The fill image carries the ProgressBar that callers set up, such as the goodie bag's
		// maxValue.
		updater.progressBar = Kit.Image(name + "Fill", updater.transform).gameObject.Add<ProgressBar>();
		updater.countText = Kit.Label(name + "Count", updater.transform);
		updater.textFormat = format;
		return updater;
	}

	static void BuildShareWindow(UIManager ui, Transform canvas)
	{
		// The window starts inactive. The close button switches it off directly, without going
		// through ShareWindow.
		ui.shareImageWindow = Kit.Ui("ShareWindow", canvas, false);
		Transform t = ui.shareImageWindow.transform;
		ShareWindow share = ui.shareImageWindow.Add<ShareWindow>();
		Kit.Label("ShareTitle", t, "Share your replay");
		// The processing overlay starts hidden.
		share.processingOverlay = Kit.Image("Processing", t, false);
		Kit.Button("ShareReplay", t, share.ShareReplay);
		Kit.Button("CloseShare", t, () => ui.shareImageWindow.SetActive(false));
	}
}
