/*
 * Tests for small game utilities, each run against a simulated engine. Every test starts from a
 * fresh folder or a freshly launched game, builds objects with Kit helpers or runs text commands,
 * moves time forward with Engine.Frame, Engine.Run or "wait", and then checks the resulting state.
 * Static state lives across these steps, so the order of steps inside a test matters. That state
 * includes Config values, the InputHandler latch, SideSlamTarget.targets and
 * NotificationManager.Scheduled.
 */
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UtilityTests
{
	[Fact]
	public void ConfigReadsTypedValuesAddsMissingKeysAndRewritesKnownKeysInPlace()
	{
		// The earlier writes use a bare relative name, but the final check reads the saved file
		// from this folder, so both must refer to the same file.
		string folder = Fresh.Folder();
		// The file holds one key of each parsed kind: a comment line, a float, an int, a bool, a
		// parenthesised vector, a hex colour, a rect with labelled fields, a comma list and the
		// reload hotkey.
		File.WriteAllText("config.txt", "# tuning\nspeed=2.5\nlives=3\non=true\npos=(1, 2, 3)\ntint=#FF8000\narea=(x:1, y:2, width:3, height:4)\nnames=a,b\nhotkeyReloadConfig=F5\n");
		// Loading has to come before any GetConfigValue call, because the values asserted next
		// come from this file.
		Config.LoadConfig(true);

		Assert.Equal(2.5f, Config.GetConfigValue("speed").AsFloat());
		Assert.Equal(3, Config.GetConfigValue("lives").AsInt());
		Assert.True(Config.GetConfigValue("on").AsBool());
		Assert.Equal(new Vector3(1, 2, 3), Config.GetConfigValue("pos").AsVector3());
		// In #FF8000 the red pair FF gives 1 and the blue pair 00 gives 0.
		Assert.Equal(1f, Config.GetConfigValue("tint").AsColor().r);
		Assert.Equal(0f, Config.GetConfigValue("tint").AsColor().b);
		Assert.Equal(new Rect(1, 2, 3, 4), Config.GetConfigValue("area").AsRect());
		Assert.Equal(new[] { "a", "b" }, Config.GetConfigValue("names").AsList());
		// A missing key with a default returns that default as text. The saved file below shows it
		// is also added to the config as missing=7.
		Assert.Equal("7", Config.GetConfigValue("missing", 7).AsString());
		// A default given as text is parsed on request, so the fourth component w reads 4.
		Assert.Equal(4f, Config.GetConfigValue("quad", "(1, 2, 3, 4)").AsVector4().w);

		// The reload key comes from the file; pressing it reloads.
		File.WriteAllText("config.txt", "# tuning\nspeed=4\nhotkeyReloadConfig=F5\n");
		// The key press only counts after a frame. Update then returns true for the reload, and
		// speed reads the new 4.
		Input.PressKey(KeyCode.F5);
		Engine.Frame();
		Assert.True(Config.Update());
		Assert.Equal(4f, Config.GetConfigValue("speed").AsFloat());

		// Assigning value directly changes what SaveConfig writes.
		Config.GetConfigValue("speed").value = "9";
		Config.SaveConfig();
		// The existing file's lines keep their order and comment, with speed rewritten in place as
		// 9. Keys the file lacks follow in the order they were first read or requested. Lives and
		// the other keys survived the reload even though the new file dropped them. Splitting on
		// "\r\n" means the saved file uses CRLF endings.
		Assert.Equal(new[] { "# tuning", "speed=9", "hotkeyReloadConfig=F5", "lives=3", "on=true", "pos=(1, 2, 3)", "tint=#FF8000", "area=(x:1, y:2, width:3, height:4)", "names=a,b", "missing=7", "quad=(1, 2, 3, 4)" }, File.ReadAllText(Path.Combine(folder, "config.txt")).Split("\r\n", System.StringSplitOptions.RemoveEmptyEntries));
		// With no file yet, every value is written.
		File.Delete("config.txt");
		Config.SaveConfig();
		// With no file to preserve there is no comment line, leaving exactly the ten known keys,
		// from speed through quad.
		Assert.Equal(10, File.ReadAllLines("config.txt").Length);
	}

	[Fact]
	public void PoolReusesInactiveObjectsGrowsWhenAllAreInUseAndClearsWithTheScene()
	{
		Fresh.Folder();
		// Registering and building an empty scene lets LoadScene at the end clear the pooled
		// objects.
		UnityEngine.SceneManagement.SceneManager.Register("Empty", () => { });
		UnityEngine.SceneManagement.SceneManager.Build("Empty");
		GameObject prefab;
		using (Engine.MakingPrefabs())
		{
			prefab = new GameObject("Kid");
		}
		// The pool starts with 2, so a and b use them up and c forces it to grow because both are
		// still active.
		GameObjectPool.InitPool(prefab, 2);
		GameObject a = GameObjectPool.Instantiate(prefab);
		GameObject b = GameObjectPool.Instantiate(prefab);
		Assert.NotSame(a, b);
		GameObject c = GameObjectPool.Instantiate(prefab);
		Assert.NotSame(c, a);
		Assert.NotSame(c, b);

		b.SetActive(false);
		// Once deactivated, b is handed out again instead of a new clone being made.
		Assert.Same(b, GameObjectPool.Instantiate(prefab));

		// Topping up to a size it has makes nothing; a forced object is made at once.
		GameObjectPool.InitPool(prefab, 3);
		GameObjectPool.InitPool(prefab, 1, true);
		prefab.name = "Later";
		// The forced object was made while the prefab was still named Kid, and a, b and c are all
		// in use, so it is the one returned here.
		Assert.Equal("Kid(Clone)", GameObjectPool.Instantiate(prefab).name);
		// With every pooled object now active, this clone is made fresh after the rename.
		Assert.Equal("Later(Clone)", GameObjectPool.Instantiate(prefab).name);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
		Engine.Frame();
		Engine.Frame();
		// The comparison with null uses Unity's equality, which is true for destroyed objects; two
		// frames after the scene load the pooled object is gone.
		Assert.True(a == null);
	}

	/// <summary>
	/// Each finger takes three floats and y is fixed at 300, so calling with no arguments clears
	/// all touches. The phase float is cast to TouchPhase, where 0 is Began and 1 is Moved; the
	/// frame that follows lets InputHandler read them.
	/// </summary>
	static void Touches(params float[] fingers)
	{
		// Each finger: x, its move this frame along x, its phase.
		Input.touches = new Touch[fingers.Length / 3];
		for (int i = 0; i < Input.touches.Length; i++)
		{
			Input.touches[i] = new Touch { position = new Vector2(fingers[i * 3], 300), deltaPosition = new Vector2(fingers[i * 3 + 1], 0), phase = (TouchPhase)fingers[i * 3 + 2] };
		}
		Engine.Frame();
	}

	[Fact]
	public void InputHandlerSlamsTheHeroOnPressesButNotOnUiTouchesPinchesOrWhileLatched()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1));
		game.Run("click Play");
		game.Run("wait 3");
		UIManager.GameOverStats stats = UIManager.main.gameOverStats;
		// A tap at x 700 counts both as a tap and as a region 3 tap.
		game.Run("tap 700 300");
		Assert.Equal((1, 1), (stats.taps, stats.region3Taps));

		// A press stays a click until it moves more than 10 pixels.
		game.Run("drag 400 300 408 300 0.2");
		Assert.True(InputHandler.Clicked);
		game.Run("drag 400 300 420 300 0.2");
		Assert.False(InputHandler.Clicked);

		// A touch over the UI, a pinch and a touch while latched slam nothing.
		EventSystem.PointerOverUI = true;
		Touches(400, 0, 0);
		EventSystem.PointerOverUI = false;
		Touches();
		// Two fingers spreading by 100 pixels scroll by 5; a pinch only starts with a new finger.
		Touches(300, -50, 0, 500, 50, 1);
		Assert.Equal(5f, InputHandler.mouseScrollDelta.y, 3);
		// Both fingers move inward by 50, so the gap shrinks by 100 and the scroll is -5.
		Touches(350, 50, 1, 450, -50, 1);
		Assert.Equal(-5f, InputHandler.mouseScrollDelta.y, 3);
		Touches();
		// Both fingers are Moved with no new finger, so no pinch starts and the scroll stays 0.
		Touches(300, -50, 1, 500, 50, 1);
		Assert.Equal(0f, InputHandler.mouseScrollDelta.y);
		Touches();
		// LatchInput returns true only when it takes the latch; a second call while latched
		// returns false.
		Assert.True(InputHandler.LatchInput());
		Assert.False(InputHandler.LatchInput());
		Touches(400, 0, 0);
		Touches();
		// The count does not rise for the UI touch, the pinch or the latched touch.
		Assert.Equal(3, stats.taps);
		InputHandler.UnLatchInput();
		Touches(400, 0, 0);
		Touches();
		// After UnLatchInput the same touch adds one tap, giving 4.
		Assert.Equal(4, stats.taps);

		// A press taken away stays away while held, until it is given back.
		Input.SetMouseButton(0, true);
		Engine.Frame();
		InputHandler.CancelMousePress();
		Engine.Frame();
		Assert.False(InputHandler.mousePressed || InputHandler.Clicked);
		InputHandler.CancelUIInteraction();
		Engine.Frame();
		Assert.True(InputHandler.mousePressed && InputHandler.Clicked);
	}

	[Fact]
	public void FeedbackIsAppendedToItsFileAndTheFieldComesBackForAnother()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1));
		game.Run("click Settings");
		game.Run("type Feedback Too many kids");
		game.Run("click Send");
		// Sending removes the feedback field and shows the Thanks text. Waiting 3.1 seconds brings
		// the field back for a second message.
		Assert.Null(Commands.Find<InputField>("Feedback"));
		Assert.NotNull(Commands.Find<Text>("Thanks"));
		game.Run("wait 3.1");
		game.Run("type Feedback More hats");
		game.Run("click Send");
		// Each message is appended to output.txt in the persistent data path with its own newline,
		// in the order sent.
		Assert.Equal("Too many kids\nMore hats\n", File.ReadAllText(Path.Combine(Application.persistentDataPath, "output.txt")));
	}

	[Fact]
	public void InTheRoundASplashStaysFadesAndGoesHeadsLookAtTheHeroAndTheCastleLookFollows()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1));
		game.Run("click Play");
		game.Run("wait 4");
		// Passing true includes inactive spawners, so every prefab can be found by spawner name.
		Spawner[] spawners = BouncyCastle.main.GetComponentsInChildren<Spawner>(true);
		Vector3 ahead = Player.mainPlayer.transform.position + new Vector3(5, 0, 0);
		// The wave and the kid are both spawned 5 units ahead of the player on x.
		GameObject wave = Object.Instantiate(spawners.First(s => s.name == "GroundWaveSpawner").prefabs[0], ahead, Quaternion.identity);
		Transform head = Object.Instantiate(spawners.First(s => s.name == "KidSpawnerBack").prefabs[0], ahead, Quaternion.identity).GetComponent<Player>().headNode;
		Transform splash = wave.transform.Find("Splash");
		int done = 0;
		// A fresh UnityEvent replaces the splash's completion callback, so the test can count how
		// many times it completes.
		splash.GetComponent<LayerAnimation>().completionCallback = new UnityEvent();
		splash.GetComponent<LayerAnimation>().completionCallback.AddListener(() => done++);
		Engine.Frame();
		// After one frame the kid's head turns to face the player, within 1 degree.
		Assert.True(Vector3.Angle(head.forward, Player.mainPlayer.transform.position - head.position) < 1f);
		game.Run("wait 0.3");
		// After 0.3 seconds the splash is unparented and stays at the spawn x, while the wave has
		// moved more than 2 units toward lower x.
		Assert.Null(splash.parent);
		Assert.Equal(ahead.x, splash.position.x);
		Assert.True(wave.transform.position.x < ahead.x - 2);
		game.Run("wait 1");
		Assert.Equal(0.1f, splash.GetComponent<Projector>().farClipPlane);
		Assert.Equal(BouncyCastle.main.transform.position.x, GameObject.Find("Castle").transform.position.x);
		Assert.DoesNotContain(Object.FindObjectsOfType<TextMesh>(), t => t.name == "Label");
		game.Run("wait 0.3");
		// The splash is destroyed and its completion callback fired exactly once.
		Assert.True(splash == null);
		Assert.Equal(1, done);
	}

	[Fact]
	public void TimedComponentsRemoveOrHideTheirObjectWhenTimeOrAnimationRunsOut()
	{
		Fresh.Folder();
		GameObject destroyer = Kit.Obj("Destroyer");
		GameObject child = Kit.Obj("Child", destroyer.transform);
		destroyer.Add<Destroyer>().lifetime = 0.5f;
		GameObject now = Kit.Obj("Now");
		// A lifetime of 0 removes the object on the first frame.
		now.Add<Destroyer>().lifetime = 0f;
		GameObject lifetime = Kit.Obj("Lifetime");
		lifetime.Add<Lifetime>().lifetime = 1f;
		GameObject editorOnly = Kit.Obj("EditorOnly");
		editorOnly.Add<EditorOnly>();
		GameObject[] animated = { Kit.Obj("Hide"), Kit.Obj("Gone") };
		foreach (GameObject go in animated)
		{
			go.Add<Animation>().clip = Kit.Clip("Pop:0.5");
			go.GetComponent<Animation>().Play();
			// With disable true the object is hidden when its 0.5 second clip ends; with false it
			// is destroyed.
			go.Add<DestroyAfterAnimation>().disable = go.name == "Hide";
		}
		ParticleSystem effect = Kit.Particles("Effect", null, 0.5f);
		ParticleSystem.MainModule main = effect.main;
		main.loop = false;
		main.duration = 0.5f;
		// With deactivate true the effect's object is turned off when the 0.5 second non-looping
		// run ends, rather than destroyed.
		effect.gameObject.Add<ParticleSystemAutoDestroy>().deactivate = true;
		effect.Play();

		Engine.Frame();
		Assert.True(now == null);
		Assert.False(editorOnly.activeSelf);
		Engine.Run(0.45f);
		// At 0.45 seconds nothing with a 0.5 second limit has acted yet.
		Assert.True(destroyer && animated[0].activeSelf && animated[1] && effect.gameObject.activeSelf);
		Engine.Run(0.1f);
		// By 0.55 seconds the destroyer is gone, but its child was detached first and survives
		// with no parent.
		Assert.True(destroyer == null && child && child.transform.parent == null);
		Assert.True(animated[0] && !animated[0].activeSelf && animated[1] == null);
		Assert.True(effect && !effect.gameObject.activeSelf);
		Assert.True(lifetime);
		Engine.Run(0.5f);
		// The 1 second Lifetime survives 0.55 seconds and is gone by about 1.05.
		Assert.True(lifetime == null);
	}

	[Fact]
	public void FollowersKeepTheirPlaceHeightPoseAndFacingAndTrailsHideWhenSlow()
	{
		Fresh.Folder();
		GameObject target = Kit.Obj("Target");
		// The follower is built inactive so its target, axis weights and start position are all
		// set before it first runs.
		GameObject follower = Kit.Obj("Follower", null, false);
		LockToTransform lockTo = follower.Add<LockToTransform>();
		lockTo.target = target.transform;
		lockTo.lockAxis = new Vector3(1, 0.5f, 0);
		follower.transform.position = new Vector3(0, 2, 0);
		follower.SetActive(true);

		GameObject body = Kit.Obj("Body", null, new Vector3(0, 5, 0));
		GameObject shadow = Kit.Obj("Shadow", body.transform, new Vector3(1, 0, 0));
		shadow.Add<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { color = Color.black };
		shadow.Add<MaintainRotation>().lockHeight = true;
		GameObject limb = Kit.Obj("Limb", body.transform, new Vector3(0.3f, 0.8f, 0));
		limb.Add<LimbStretchHack>();
		GameObject camera = Kit.Obj("Camera", null, new Vector3(0, 0, -10));
		camera.tag = "MainCamera";
		camera.Add<Camera>();
		FaceCamera face = Kit.Obj("Face", null, new Vector3(5, 0, 0)).Add<FaceCamera>();
		face.randomRotation = face.randomScale = false;
		GameObject trail = Kit.Obj("Trail");
		trail.Add<DisableTrailOnStop>();
		Engine.Frame();

		target.transform.position = new Vector3(4, 4, 4);
		body.transform.position = new Vector3(2, 5, 0);
		body.transform.rotation = Quaternion.Euler(0, 0, 90);
		limb.transform.localPosition = Vector3.one;
		trail.transform.position = Vector3.right;
		Engine.Frame();
		// With weights 1, 0.5 and 0, x follows the target fully to 4, y goes from its start of 2
		// to 4, and z stays 0.
		Assert.Equal(new Vector3(4, 4, 0), follower.transform.position);
		// The shadow keeps the body's x of 2 plus its 1 offset, giving 3. Its height is locked at
		// 0 and it ignores the body's 90 degree turn.
		Assert.True(shadow.transform.position == new Vector3(3, 0, 0) && shadow.transform.rotation == Quaternion.identity);
		Assert.Equal(1.5f, shadow.transform.localScale.x, 3);
		Assert.Equal(0.5f, shadow.GetComponent<Renderer>().material.color.a, 3);
		// LimbStretchHack puts the limb back at its starting local position after it was moved to
		// one.
		Assert.Equal(new Vector3(0.3f, 0.8f, 0), limb.transform.localPosition);
		// Random rotation and scale are off, so the face should point at the camera within 0.1
		// degrees.
		Assert.True(Vector3.Angle(face.transform.forward, camera.transform.position - face.transform.position) < 0.1f);
		Engine.Frame();
		Assert.True(trail.activeSelf);
		trail.transform.position += new Vector3(0.001f, 0, 0);
		Engine.Frame();
		// The trail stays on after moving a whole unit, but is hidden once it moves only 0.001 in
		// a frame.
		Assert.False(trail.activeSelf);
	}

	[Fact]
	public void ShooterWaitsItsIntervalTargetsTriggerOnceAndProgressCountsUpAfterItsDelay()
	{
		Fresh.Folder();
		GameObject bullet;
		using (Engine.MakingPrefabs())
		{
			bullet = Kit.Obj("Bullet");
		}
		Shooter shooter = Kit.Obj("Shooter").Add<Shooter>();
		shooter.projectile = bullet;
		GameObject pop;
		using (Engine.MakingPrefabs())
		{
			pop = Kit.Obj("Pop");
		}
		SideSlamTarget balloon = Kit.Obj("Balloon", null, new Vector3(3, 2, 0)).Add<SideSlamTarget>();
		balloon.destructionEffect = pop;
		int calls = 0;
		balloon.triggerCallback = new UnityEvent();
		balloon.triggerCallback.AddListener(() => calls++);
		SideSlamTarget post = Kit.Obj("Post").Add<SideSlamTarget>();
		post.destroyOnSideSlam = false;
		ProgressBarUpdater updater = Kit.Ui("Bar", null).Add<ProgressBarUpdater>();
		updater.progressBar = Kit.Image("Fill", updater.transform).gameObject.Add<ProgressBar>();
		updater.progressBar.maxValue = 10;
		updater.countText = Kit.Label("Count", updater.transform);
		updater.textFormat = "{0}/{1}, {2} to go";
		updater.targetCount = 10;
		updater.blendSpeed = 2;
		updater.setCountTextPosition = true;

		Engine.Run(40 / 60f);
		Assert.Equal("3/10, 6 to go", updater.countText.text);
		Assert.Equal(TextAnchor.MiddleRight, updater.countText.alignment);
		// Both targets register themselves in the static list when created.
		Assert.Equal(2, SideSlamTarget.targets.Count);
		// The loop runs over a copy because Trigger removes each target from the list.
		foreach (SideSlamTarget t in SideSlamTarget.targets.ToArray())
		{
			t.Trigger();
		}
		Assert.Empty(SideSlamTarget.targets);
		// Only the balloon has a listener, so one call is counted. Its pop effect spawns at the
		// balloon's position.
		Assert.Equal(1, calls);
		Assert.Equal(new Vector3(3, 2, 0), GameObject.Find("Pop(Clone)").transform.position);
		Engine.Run(1.5f);
		// 1.5 seconds later the balloon is destroyed, but the post remains because
		// destroyOnSideSlam is false.
		Assert.True(balloon == null && post);
		Assert.Equal("10/10, 0 to go", updater.countText.text);
		// At the full count the text changes its alignment from MiddleRight to MiddleLeft.
		Assert.Equal(TextAnchor.MiddleLeft, updater.countText.alignment);

		shooter.Shoot(Vector3.right);
		shooter.Shoot(Vector3.right);
		// The second shot comes within the shooter's interval, so only one bullet exists.
		Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Bullet(Clone)");
		Engine.Run(2.1f);
		shooter.Shoot(Vector3.right);
		// After 2.1 seconds the interval has passed and a second bullet is fired.
		Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Bullet(Clone)"));
	}

	[Fact]
	public void IntroAnimationPlaysTheCharactersIntroAndStartsTheGameOnATapAfterIt()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1));
		// The root stays inactive until the camera, animator, tap UI and character are all set.
		GameObject root = Kit.Obj("Intro", null, false);
		IntroAnimation intro = root.Add<IntroAnimation>();
		intro.characterNode = Kit.Obj("Node", root.transform).transform;
		intro.introCameraTransform = Kit.Obj("IntroCamera", root.transform).Add<Camera>().transform;
		intro.introAnimator = Kit.States(root, "IntroJack:15", "IntroJill:15", "IntroCactus:15", "IntroEnd:1");
		intro.introTapUI = Kit.Obj("TapToPlay", null, false);
		Transform jill = Kit.Obj("Char F").transform;
		intro.SetCharacter(jill);
		root.SetActive(true);
		game.Run("wait 14");
		// After 14 seconds the character passed to SetCharacter is parented under the character
		// node, and the animator is in IntroJill.
		Assert.Same(intro.characterNode, jill.parent);
		Assert.True(intro.introAnimator.GetCurrentAnimatorStateInfo(0).IsName("IntroJill"));
		game.Run("tap 400 300");
		game.Run("wait 2");
		Assert.False(UIManager.main.gameRoot.activeSelf);
		// Two seconds after the first tap the game has not started, and the tap prompt is showing.
		Assert.True(intro.introTapUI.activeSelf);
		game.Run("tap 400 300");
		game.Run("wait 1.5");
		// The null check uses Unity's equality for a destroyed component, while reading its
		// introTapUI field still works on the managed object.
		Assert.True(intro == null && !intro.introTapUI.activeSelf && UIManager.main.gameRoot.activeSelf);
	}

	[Fact]
	public void GiftAndQuestNotificationsFollowTheSettingAndAnUndecidedPlayerIsAsked()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1), ("introGift", 1), ("CurrentQuest", 4), ("QuestProgress", 2));
		System.Collections.Generic.List<NotificationParams> scheduled = NotificationManager.Scheduled;
		game.Run("click Play");
		game.Run("wait 1");
		UIManager.ShowGameOver();
		game.Run("wait 3");
		// Undecided: the gift schedules nothing, and the timer asks for notifications.
		game.Run("click DailyGift");
		// While the player is undecided, claiming the gift schedules nothing. Showing the timer
		// then asks, and Enable sets the flag to 1.
		Assert.Empty(scheduled);
		UIManager.main.gameOverUI.GetComponent<GameOverScreen>().ShowTimer();
		game.Run("click Enable");
		Assert.Equal(1, Notifications.enabled);

		Commands.Find<DailyGift>("DailyGift").GiveReward();
		game.Run("click PlayAgain");
		game.Run("wait 3");
		Quest.CheckQuest(Quest.QuestEvent.CloseCalls);
		// After the reward and the quest check, two entries are scheduled in this order: id 2
		// after 4 hours and id 1 after 1 hour.
		Assert.Equal(new[] { (2, 4.0), (1, 1.0) }, scheduled.Select(n => (n.Id, n.Delay.TotalHours)));

		game.Run("toggle Pause off");
		game.Run("click Menu");
		game.Run("wait 2");
		game.Run("click Settings");
		game.Run("toggle Notifications on");
		Notifications.GiftNotification();
		Notifications.QuestNotification();
		// After the settings toggle the list is empty, even with both notification calls made.
		Assert.Empty(scheduled);
	}
}
