/*
 * Runs the game's screens, candy count, rounds, combos and the death-to-restart sequence from one
 * scene object. Other code reaches it through the static main, so every static member acts on the
 * instance that Awake registered. Awake restores saved progress and builds the menu preview,
 * StartGame begins a round, and Update drives slow motion, the round bar, the character-select
 * fade, combo expiry and the timed game-over sequence. A death passes through GameOver, then
 * ShowGameOver, FinalizeScore and DisplayGameOverUI; HideGameOverScreen reloads the scene, and the
 * static state then decides in Start whether play resumes at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ArabicSupport;
using UnityEngine.Analytics;


public class UIManager : MonoBehaviour
{
	#region Vars
	/// <summary>
	/// Assigned in Awake; any static member that reads main needs Awake to have run first.
	/// </summary>
	public static UIManager main;
	public static Canvas canvas;

	/// <summary>
	/// Screen mode: 0 after HideCharSelect or Restart(false), 1 while character select is open, 2
	/// once StartGame runs. Because it is static it outlives the scene reload in Restart, and Start
	/// reads it after that reload.
	/// </summary>
	public static int state;

	public static bool isGameOver;

	/// <summary>
	/// While true, AddCoin leaves numCoins and the header text alone for candy gained but still
	/// counts sessionCoins; spending (a continue) still takes from numCoins. StartGame sets it, so
	/// candy picked up during a round only shows as session candy.
	/// </summary>
	public static bool candyCountLocked;

	public static string lastCharacter = "";

	public static int lastScore;
	/// <summary>
	/// Stays -1 until SetRoundNumber runs. Update only advances the round bar while this is above
	/// 0, and AddToScore treats values below 1 as the time before the first round.
	/// </summary>
	static int lastRoundNumber = -1;

	/// <summary>
	/// TotalPlays is saved under "totalPlays" in StartGame; SessionPlays is kept only in memory.
	/// </summary>
	public static int TotalPlays;
	public static int SessionPlays;

	static bool shownIntro;

	public int maxEnergy = 10;
	public float energyModeDuration = 10f;
	/// <summary>
	/// Charge toward energy mode; AddEnergy resets it to 0 each time it reaches maxEnergy.
	/// </summary>
	int energy;
	public GameObject energyDrinkEffect;
	public List<GameObject> energyDrinkActivationObjects;

	public Camera UICamera;

	public Record gifRecorder;

	public AdvText[] scoreText;
	public GameObject continueUI;
	public GameObject gameOverUI;
	public GameObject settingsUI;
	public GameObject genderSelectScreen;
	public GameObject maleHeroAppearUI;
	public GameObject femaleHeroAppearUI;
	public GameObject charSelectButton;

	public Quest questUI;

	public GameObject cutSceneBars;

	public AdvText coinText;
	public AdvText sessionCoinText;

	public GameObject startUI;
	public GameObject gameRoot;
	public GameObject gameUI;

	public AdvText comboText;
	public RectTransform tapUI;

	public GameObject dialogWindow;
	public GameObject newCharNotificationCircle;

	public CandyReward freeDoubleDailyGift;


	public GameObject notificationsEnableWindow;

	public GameObject bestDistanceLine;
	public CastleMaster castleMaster;

	public Advert advert;
	public Animation newRoundAnim;
	public Text newRoundText;
	public Text lastRoundText;
	public AdvText roundNumberText;
	public Image roundProgressUI;
	public GameObject checkpointUI;

	/// <summary>
	/// Fill of the round bar; SetRoundNumber may start it below 0, and Update raises it each frame.
	/// </summary>
	float roundProgress;
	public ParticleSystem fireworks;

	public GameObject goodieBagPrefab;
	public Transform goodieBagNode;

	public GameObject shareImageWindow;

	public static bool NoAds;


	#region For Game Over Screen

	public CanvasGroup charSelectUI;
	public Transform currentCharNode;
	public CinematicCamera mainCamera;
	public Text timeText;
	public Text highScoreMainMenu;

	public Text gameOverScore;
	public GameObject gameOverNewTopScore;

	public GameObject pauseMenu;
	public Toggle pauseButton;

	/// <summary>
	/// -1 means no game-over sequence is running. ShowGameOver starts it, and Update then adds
	/// unscaled seconds, which time the camera move, the time scale and when Restart and
	/// ShowCharSelect may act.
	/// </summary>
	float gameOverTime = -1f;
	/// <summary>
	/// Unscaled time of the death. It is set back to -1 once the player is found to have stopped,
	/// which ends the stop checks in Update.
	/// </summary>
	float deathTime = -1f;

	public GameOverStats gameOverStats = new GameOverStats();

	#endregion

	public Transform enviroNode;
	public Transform splatTarget;

	public ComboEffect comboEffect;

	public Animation closeCallUI;
	public Animator gameScoreUI;
	public string[] closeCallStrings;
	public RawImage replayThumbnail;

	/// <summary>
	/// Scaled time of the last AddCombo; Update clears the combo once this is more than 4 seconds
	/// old.
	/// </summary>
	float lastComboTime = -1f;

	public int numCoins;
	public int sessionCoins;
	public int sessionBounces;

	public ProgressBar levelProgress;

	public bool inBossBattle;
	/// <summary>
	/// The setter also inverts the level bar and sets its colours, red during a boss battle and
	/// blue otherwise, so the flag and the bar change together.
	/// </summary>
	public static bool InBossBattle
	{
		get
		{
			return main.inBossBattle;
		}
		set
		{
			main.inBossBattle = value;
			main.levelProgress.invert = main.inBossBattle;
			if (main.inBossBattle)
			{
				main.levelProgress.targetColor = new Color(0.85f,0.1f,0.1f);
				main.levelProgress.glowColor = new Color(1.2f,0.4f,0.4f);
			}
			else
			{
				main.levelProgress.targetColor = new Color(0.5f,0.5f,0.95f);
				main.levelProgress.glowColor = new Color(0.9f,0.9f,1.3f);
			}
		}
	}

	public ProgressBar inflationMeter;

	[HideInInspector]
	public bool shownGoodieBag;

	public List<GameObject> accessories;
	protected List<string> accessoryNames = new List<string>();

	/// <summary>
	/// Per-player score by index, reset to 0 by EnablePlayer.
	/// </summary>
	Dictionary<int, int> score = new Dictionary<int, int>();
	[HideInInspector]
	public List<CharData> playerChars;

	int comboInt;
	float currentCombo;

	int currentTime;
	static float sessionStartTime;
	/// <summary>
	/// Unscaled seconds of slow motion left. Starting at 1 gives every scene load a short dip:
	/// Update eases the time scale toward 0.15 for about 0.6 s and then back for the last 0.4 s.
	/// </summary>
	public float slowMoTime = 1;

	int tempCurrentChar;

	/// <summary>
	/// Cleared by the first GameOver of a run, so only one continue screen is offered per UIManager
	/// instance.
	/// </summary>
	public bool allowContinue = true;
	bool enableTutorial = true;
	public List<int> tempCharSwaps = new List<int>();
	/// <summary>
	/// Seconds left before a delayed StartGame(true); -1 means nothing is pending.
	/// </summary>
	float delayStartTutorial = -1f;

	#region Properties
	public static Advert Advert
	{
		get
		{
			return main.advert;
		}
	}

	#endregion

	#endregion




	public static int RoundNumber
	{
		get
		{
			return lastRoundNumber;
		}
	}



	/// <summary>
	/// Called at the start of each wave. The checkpoint marker shows only when num is a multiple
	/// of 3, so every third round is a checkpoint.
	/// </summary>
	public static void SetRoundNumber(int num)
	{
		main.checkpointUI.gameObject.SetActive(num % 3 == 0);

		main.fireworks.gameObject.SetActive(true);
		main.fireworks.Clear();
		main.fireworks.Play();

		// On round 1 lastRoundNumber is still -1, so the previous-round label keeps its old text.
		if (lastRoundNumber > 0)
		{
			main.lastRoundText.text = lastRoundNumber.ToString();
		}

		if (!main.roundNumberText.transform.parent.gameObject.activeSelf)
		{
			main.roundNumberText.transform.parent.gameObject.SetActive(true);
		}
		string newText = num.ToString();
		main.roundNumberText.ReplaceText(newText);

		ShowScoreUI();

		main.roundProgress = 0f;
		// Starting below 0 holds the bar empty for the first stretch, because fillAmount is
		// clamped to 0..1. With a 12 s wave it starts at -2/12 ≈ -0.17 and gains 1/10 per second,
		// so it shows empty for about 1.7 s and fills at about 11.7 s.
		if (WaveSpawner.CurrentWaveDuration > 0f)
		{
			main.roundProgress = -2f / WaveSpawner.CurrentWaveDuration;
		}
		main.roundProgressUI.fillAmount = main.roundProgress;

		main.newRoundAnim.Play("RoundStarUI");
		// The queued clip plays once the round-start clip ends.
		main.newRoundAnim.PlayQueued("RoundStarUI-Default");
		main.newRoundText.text = newText;

		// Stored last, so the checks above still see the previous round.
		lastRoundNumber = num;
	}

	public static Transform SplatTarget
	{
		get
		{
			return main.splatTarget;
		}
	}

	public static int Coins
	{
		get
		{
			return main.numCoins;
		}
	}

	public static int SessionCoins
	{
		get
		{
			return main.sessionCoins;
		}
	}

	public static int SessionBounces
	{
		get
		{
			return main.sessionBounces;
		}
	}

	public static List<GameObject> Accessories
	{
		get
		{
			return main.accessories;
		}
	}

	public static List<string> AccessoryNames
	{
		get
		{
			return main.accessoryNames;
		}
	}

	public static List<CharData> PlayerChars
	{
		get
		{
			// Gives null when no UIManager has run Awake, instead of failing on main.
			if (main)
			{
				return main.playerChars;
			}
			return null;
		}
	}

	public static GameObject KillEffect
	{
		get
		{
			
			// Indexed by the selected character id, so playerChars needs an entry for that id.
			return main.playerChars[CharacterSelection.charID].killEffect;
		}
	}

	public static float SessionTime
	{
		get
		{
			// Measured from the last StartGame; sessionStartTime is static, so it carries across
			// scene reloads.
			return Time.time - sessionStartTime;
		}
	}

	public static float LevelPercentage
	{
		get
		{
			// Fraction of the level bar, for example Value 3 of maxValue 5 gives 0.6.
			return main.levelProgress.Value / main.levelProgress.maxValue;
		}
	}

	public static bool TutorialEnabled
	{
		get
		{
			return main.enableTutorial;
		}
	}

	public static void SetKiller(GameObject o)
	{
		// The bare object name stays as the id when no LevelSegment is found or the lookup throws.
		// An object "Spikes" under segment "Seg4" becomes "Seg4.Spikes". The id is sent with the
		// continue and game-over analytics.
		main.killerID = o.name;
		try
		{
			LevelSegment ls = o.transform.GetComponentInParent<LevelSegment>();
			if (ls != null)
			{
				main.killerID = ls.name + "." + o.name;
			}
		}
		catch
		{
		}
		Logger.Log("Killed by: " + main.killerID);
	}



	#region MonoStuff

	void Awake() 
	{	
		Advert.Init();
		SocialManager.InitSocial();

		Application.targetFrameRate = 60;
		// initialTimeScale is static, so a scene loaded after a slow-motion round starts at that
		// scale. fixedDeltaTime is scaled with it to keep the same number of physics steps per
		// real second.
		Time.timeScale = initialTimeScale;
		Time.fixedDeltaTime = initialTimeScale * 0.02F;

		// Must come before the InBossBattle assignment and the calls below that read main.
		main = this;
		canvas = GetComponent<Canvas>();

		numCoins = PlayerPrefs.GetInt("numCoins",0);
		TotalPlays = PlayerPrefs.GetInt("totalPlays",0);

		NoAds = PlayerPrefs.GetInt("noAds",0) == 1;

		main.coinText.text = main.numCoins.ToString();

		InBossBattle = false;

		candyCountLocked = false;

		// Null slots are skipped, so names can shift against accessories: [A, null, B] gives names
		// [A, B].
		foreach(GameObject o in accessories)
		{
			if (o!=null)
			{
				accessoryNames.Add(o.name);
			}
		}

		PlayerPrefs.SetInt("betaTester",1);

		// After a saved finished tutorial (set by FinalizeScore for a run over 35), rounds start
		// without the tutorial and character select is reachable.
		if (PlayerPrefs.GetInt("doneTutorial",0) >  0)
		{
			enableTutorial = false;
			charSelectButton.SetActive(true);
		}

		if (PlayerPrefs.GetInt("unlockedChars",0)>0)
		{
			charSelectButton.SetActive(true);
		}

		// On first launch the gender choice replaces the start screen and the candy count is
		// hidden.
		if (PlayerPrefs.GetInt("shownIntro",0) == 0)
		{
			startUI.gameObject.SetActive(false);
			genderSelectScreen.SetActive(true);
			coinText.gameObject.SetActive(false);
		}

		try
		{
			string charName = PlayerPrefs.GetString("selectedChar",string.Empty);
			if (!string.IsNullOrEmpty(charName))
			{
				CharacterSelection.Select(charName);
			}
		}
		catch
		{
		}

		// The current hat is the default, so with nothing saved the hat stays as it is; a saved
		// value below 0 is ignored.
		int hat = PlayerPrefs.GetInt("hatID", CharacterSelection.Hat);
		if (hat > -1)
		{
			CharacterSelection.Hat = hat;
		}

		if (PlayerPrefs.GetInt("playerGender", 0) == 1)
		{
			CharacterSelection.playerGender = CharacterSelection.Gender.Female;
		}
		else
		{
			CharacterSelection.playerGender = CharacterSelection.Gender.Male;
		}

		int highScore = PlayerPrefs.GetInt("highScore",0);
		if (highScore > 0)
		{
			// The size tag is rich text, so the "m" shows smaller than the number.
			highScoreMainMenu.text = highScore.ToString() + "<size=24>m</size>";
		}
		else
		{
			highScoreMainMenu.transform.parent.gameObject.SetActive(false);
		}
		// Runs last, so the preview uses the character chosen from PlayerPrefs above.
		UpdateCurrentChar();
	}

	/// <summary>
	/// A restart that kept state 2 goes straight into play.
	/// </summary>
	void Start()
	{
		if (state == 2)
		{
			StartGame();
		}
	}

	public void ResetPlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
	}

	#endregion

	public static Vector3 WorldToCanvasPos(Vector3 wPos)
	{
		// Maps a world point to a position relative to the canvas centre. Viewport (0.75, 0.5) on
		// an 800x600 canvas gives (200, 0); the z of the result is 0.
		RectTransform rt = canvas.GetComponent<RectTransform>();
		Vector2 viewportPos = Camera.main.WorldToViewportPoint(wPos);
		return new Vector2(viewportPos.x * rt.sizeDelta.x - rt.sizeDelta.x * 0.5f, viewportPos.y * rt.sizeDelta.y - rt.sizeDelta.y * 0.5f);
	}

	public static void ShowQuicktimeTapUI(Vector3 pos)
	{
		// Only an inactive prompt is placed and restarted, so repeated calls keep the first
		// position until HideQuicktimeTapUI.
		if (!main.tapUI.gameObject.activeSelf)
		{
			main.tapUI.anchoredPosition = pos;
			main.tapUI.GetComponent<Animator>().speed = 1.5f;
			main.tapUI.GetComponent<Animator>().Play("TapUI");
			main.tapUI.gameObject.SetActive(true);
			// With interaction and raycast blocking off, taps pass through the prompt to the game.
			main.tapUI.GetComponent<CanvasGroup>().interactable = false;
			main.tapUI.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}

	public static void HideQuicktimeTapUI()
	{
		main.tapUI.gameObject.SetActive(false);
	}

	public static void ZoomCamera()
	{
		main.mainCamera.enabled = true;
	}

	public void RateGame()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.daldenia.bouncehouse");
	}

	public static void ToggleBossStatus()
	{
		// Entering a boss battle shortens the level bar to 5 and leaving it sets 10; InBossBattle
		// then inverts and recolours the bar.
		if (!InBossBattle)
		{
			GameManager.SpawnBoss();
			SetMaxProgress(5);
			InBossBattle = true;
		}
		else
		{
			SetMaxProgress(10);
			InBossBattle = false;
		}
	}

	public void StartTutorial()
	{
		enableTutorial = true;
		StartGame(false);
	}

	public void StartIntro(Transform t)
	{
		enableTutorial = true;
		// The intro is given the chosen character's transform before it is shown.
		introRoot.GetComponent<IntroAnimation2>().SetCharacter(t);
		introRoot.SetActive(true);
	}
	public GameObject introRoot;

	/// <summary>
	/// Places the chosen character at the menu preview's spot and pose, then slams it downward so
	/// the round opens with an entrance. The hero-appear banner shows in slow motion; the banners
	/// are removed a quarter second later.
	/// </summary>
	void SpawnPlayer()
	{
		mainCamera.enabled = true;
		pauseButton.gameObject.SetActive(true);
		ShowHeroAppearUI();
		Destroy(maleHeroAppearUI,0.25f);
		Destroy(femaleHeroAppearUI,0.25f);
		GameObject p = CharacterSelection.GenerateCharacter(CharacterSelection.charID);
		// Parented under the game root at unit scale, so it is shown and hidden together with the
		// round.
		p.transform.parent = gameRoot.transform;
		p.transform.localScale = Vector3.one;

		// Position and pose come from the menu preview node, which StartGame hides only after this
		// call.
		p.transform.position = currentCharNode.position;
		p.transform.rotation = Quaternion.identity;
		// Stores the generated object's name, not the character's display name.
		lastCharacter = p.name;
		Player pComp = p.GetComponent<Player>();
		pComp.pivotNode.transform.localRotation = currentCharNode.localRotation;

		pComp.ForceSlam(new Vector3(0.5f, -0.15f,0f), transform.position + new Vector3(0,5f,0));
		pComp.targetX = 3.5f;
	}

	public void EnableTutorialQuest()
	{
		questUI.gameObject.SetActive(true);
		questUI.transform.Find("Backing").gameObject.SetActive(true);
	}

	public void ResetScore()
	{
		gameScoreUI.Play("ScoreInit");
		// FinalizeScore and SendContinueStats measure distance from this x, so the score counts
		// from where the player stands now.
		referenceDistance = Player.mainPlayer.transform.position.x;
	}

	public static void RequestShowNotifications()
	{
		main.notificationsEnableWindow.SetActive(true);
	}

	void EnableTutorial()
	{
		gameRoot.GetComponent<Tutorial>().enabled = true;
		questUI.stayOnScreen = true;
	}

	void ShowHeroAppearUI()
	{
		slowMoTime = 3.5f;
		if (CharacterSelection.playerGender == CharacterSelection.Gender.Male)
		{
			main.maleHeroAppearUI.SetActive(true);
		}
		else
		{
			main.femaleHeroAppearUI.SetActive(true);
		}
	}

	public void StartGame(bool forceStart = false)
	{
		// Does nothing until the scene has finished loading, so early taps on start are dropped.
		if (!SceneLoader.DoneLoading)
		{
			return;
		}

		if (enableTutorial && !forceStart)
		{
			// The tutorial path waits 0.15 unscaled seconds; Update then calls StartGame(true),
			// which takes the branch below.
			delayStartTutorial = 0.15f;
		}
		else
		{
			isGameOver = false;
			// From here on, candy picked up only counts as session candy; see AddCoin.
			candyCountLocked = true;
			sessionCoins = 0;
			sessionBounces = 0;
			Tutorial.State = 0;
			// initialTimeScale must be chosen before the time scale is applied at the end of this
			// method. The slow-motion setting gives a quarter-speed round.
			if (PlayerPrefs.GetInt("slowMoMode",0) > 0)
			{
				initialTimeScale = 0.25f;
			}
			else
			{
				initialTimeScale = 1f;
			}
			// Resets round state so the round bar stays idle until the first SetRoundNumber.
			lastRoundNumber = -1;
			SessionPlays++;
			TotalPlays++;
			PlayerPrefs.SetInt("totalPlays", TotalPlays);

			gameOverTime = -1;
			sessionStartTime = Time.time;
			level = 1;
			// State 2 is what lets a later Restart(true) reload straight into play.
			state = 2;
			startUI.gameObject.SetActive(false);
			gameRoot.SetActive(true);
			gameUI.SetActive(true);
			coinText.gameObject.SetActive(false);

			// The tutorial run hides the best-distance line and the quest panel and turns on the
			// Tutorial component. A normal run marks the tutorial finished and starts the score
			// display.
			if (enableTutorial)
			{
				if (bestDistanceLine!=null)
				{
					bestDistanceLine.SetActive(false);
				}
				SpawnPlayer();
				EnableTutorial();
				questUI.gameObject.SetActive(false);
			}
			else
			{
				mainCamera.enabled = true;
				Tutorial.finished = true;
				SpawnPlayer();
				gameScoreUI.Play("ScoreInit");
			}

			currentCharNode.gameObject.SetActive(false);
			// Applied after SpawnPlayer; SpawnPlayer's hero banner starts a slow-motion period
			// that Update then eases toward 0.15.
			Time.timeScale = initialTimeScale;
			Time.fixedDeltaTime = initialTimeScale * 0.02F;

			StartRecording();
		}
	}

	public void ShowLeaderboard()
	{
		SocialManager.ShowLeaderboard();
	}

	public void GooglePlayLogin()
	{
		SocialManager.Login();
	}

	public void ShowAchievements()
	{
		SocialManager.Login();
		SocialManager.ShowAchievements();
	}

	public static void StartRecording()
	{
		main.gifRecorder.StartRecording();
	}

	public static void StopRecording()
	{
		// Saves only while the recorder is neither saving nor finished, so repeated calls start at
		// most one save.
		if (!main.gifRecorder.IsSaving&&!main.gifRecorder.Finished)
		{
			main.gifRecorder.Save();
		}
	}

	static void PauseRecording()
	{
		main.gifRecorder.PauseRecording();
	}

	static void ResumeRecording()
	{
		// Resuming calls StartRecording again on the same recorder.
		main.gifRecorder.StartRecording();
	}

	public void ShowShareWindow()
	{
		shareImageWindow.SetActive(true);
	}

	void MapTransforms(Transform t0, Transform t1)
	{
		// Walks both hierarchies and copies local rotations from t0's children to t1's children
		// with the same name, depth first. Every same-named child in t1 is matched, so duplicate
		// names all get the rotation.
		foreach(Transform a in t0)
		{
			foreach(Transform b in t1)
			{
				if (b.name ==a.name)
				{
					MapTransforms(a,b);
					b.localRotation = a.localRotation;
				}
			}
		}
	}

	public void AddEnergy(int amt)
	{
		// Overflow is dropped: with energy 8, maxEnergy 10 and amt 5, energy reaches 13, resets to
		// 0 and energy mode starts; the extra 3 are not kept.
		energy+=amt;
		if (energy>=maxEnergy)
		{
			energy = 0;
			ActivateEnergyMode();
		}
	}

	public void ActivateEnergyMode()
	{	
		// Setting the duration again restarts the player's timer when energy mode is already on.
		Player.mainPlayer.energyMode = energyModeDuration;
		// The effect is created once per player and reused while it still exists.
		if (Player.mainPlayer.energyDrinkEffect == null)
		{
			Player.mainPlayer.energyDrinkEffect = Instantiate(energyDrinkEffect,Player.mainPlayer.transform);
			Player.mainPlayer.energyDrinkEffect.transform.localPosition = Vector3.zero;
		}
		foreach(GameObject o in energyDrinkActivationObjects)
		{
			o.SetActive(true);
		}

	}

	public void DeactivateEnergyMode()
	{
		// Only the activation objects are turned off; the player's effect and timer are left as
		// they are.
		foreach(GameObject o in energyDrinkActivationObjects)
		{
			o.SetActive(false);
		}
	}

	public void HideDialogWindow()
	{
		dialogWindow.SetActive(false);
	}

	public void RestorePurchases()
	{
		// The dialog shows the failure text with the last error, or a message that restoring is
		// under way.
		if (!IAP.Purchaser.RestorePurchases())
		{
			dialogWindow.GetComponentInChildren<Text>().text = "Error restoring purchases\n" + IAP.Purchaser.LastError;
			dialogWindow.SetActive(true);
			Logger.Log("Failed to restore purchases");
		}
		else
		{
			dialogWindow.GetComponentInChildren<Text>().text = "Restoring Purchases...";
			dialogWindow.SetActive(true);
		}
	}

	#region MonoStuff

	void Update()
	{
		if (delayStartTutorial > 0f)
		{
			// Counted in unscaled time, so a time scale of 0 does not hold the delayed start.
			delayStartTutorial -= Time.unscaledDeltaTime;
			if (delayStartTutorial<=0f)
			{
				StartGame(true);
			}
		}


		// While more than 0.4 s is left, the scale eases toward 0.15, at about 37% of the gap per
		// frame at 60 fps. In the last 0.4 s it eases back to initialTimeScale, and at 0 it is set
		// there exactly.
		if (slowMoTime > 0)
		{
			slowMoTime -= Time.unscaledDeltaTime;
			if (slowMoTime <= 0)
			{
				Time.timeScale = initialTimeScale;
				Time.fixedDeltaTime = Time.timeScale * 0.02F;
			}
			else
			{
				if (slowMoTime > 0.4f)
				{
					Time.timeScale = Mathf.Lerp(Time.timeScale,0.15f,Time.unscaledDeltaTime * 22f);
					Time.fixedDeltaTime = Time.timeScale * 0.02f;
				}
				else
				{
					Time.timeScale = Mathf.Lerp(Time.timeScale,initialTimeScale,Time.unscaledDeltaTime * 12f);
					Time.fixedDeltaTime = Time.timeScale * 0.02f;
				}
			}
		}

		// The back key closes character select while it is open.
		if (Input.GetKeyDown(KeyCode.Escape) && charSelectUI.gameObject.activeSelf)
		{
			charSelectUI.gameObject.GetComponent<CharacterSelection>().Hide();
		}

		if (lastRoundNumber > 0)
		{
			if (WaveSpawner.CurrentWaveDuration > 0f)
			{
				// The bar gains 1 per (duration - 2) seconds, so together with the negative start
				// in SetRoundNumber it reaches 1 shortly before the wave ends.
				roundProgress += Time.deltaTime / (WaveSpawner.CurrentWaveDuration - 2f);
			}
			roundProgressUI.fillAmount = roundProgress;

			// RoundComplete is started on every frame while the bar is at or above 1.
			if (roundProgress >= 1f)
			{
				newRoundAnim.Play ("RoundComplete");
			}
		}

		if (state == 1)
		{
			// The Lerp gives an eased fade and the MoveTowards guarantees the alpha reaches
			// exactly 1 or 0 within a second. The fade-out needs that exact 0 to deactivate the
			// panel.
			charSelectUI.alpha = Mathf.Lerp(charSelectUI.alpha, 1f, Time.deltaTime * 1f);
			charSelectUI.alpha = Mathf.MoveTowards(charSelectUI.alpha, 1f, Time.deltaTime);
		}
		else
		{
			if (charSelectUI.alpha > 0f)
			{
				charSelectUI.alpha = Mathf.Lerp(charSelectUI.alpha, 0f, Time.deltaTime * 1f);
				charSelectUI.alpha = Mathf.MoveTowards(charSelectUI.alpha, 0f, Time.deltaTime);

				if (charSelectUI.alpha <= 0f)
				{
					charSelectUI.gameObject.SetActive(false);
				}
			}
		}



		if (gameOverTime >= 0)
		{
			if (deathTime>0)
			{
				// The stop check runs only after 1.75 unscaled seconds, and then at most every
				// 0.35 s of game time. If the player has moved less than 0.8 since the last
				// sample, it counts as stopped and the checks end.
				if (Time.time - lastFinalScoreCheckTime > 0.35f && (Time.unscaledTime - deathTime > 1.75f))
				{
					float distFromLastPos = Vector3.Distance(Player.mainPlayer.transform.position,lastFinalScorePos); 
					if (distFromLastPos < 0.8f)
					{
						deathTime = -1f;
						GameOverScreen.playerHasStopped = true;
					}
					lastFinalScorePos = Player.mainPlayer.transform.position;
					lastFinalScoreCheckTime = Time.time;
				}
			}
			gameOverTime += Time.unscaledDeltaTime;
			// The active state of gameOverUI acts as a once-only guard, so the score is
			// finalised and the stats sent once per death, also when the sequence starts late.
			if (main.gameOverUI && !main.gameOverUI.activeSelf)
			{
				FinalizeScore();
				DisplayGameOverUI();
			}
			// For the first 0.5 s game time nearly freezes, the player moves to layer 5 and the
			// camera slides to 4.5 units in front of its focus. Until 1.25 s the camera follows
			// again at normal speed, and after that the time scale is held at initialTimeScale.
			if (gameOverTime < 1.25f)
			{
				if (gameOverTime < 0.5f)
				{
					Time.timeScale = 0.005f;
					Player.mainPlayer.transform.SetLayer(5);
					CinematicCamera cc = Camera.main.GetComponent<CinematicCamera>();
					Transform focus = cc.target.GetComponent<TranslationTargetSimple>().target;
					cc.enabled = false;
					cc.speed = 8f;
					cc.transform.position = Vector3.Lerp(cc.transform.position,new Vector3(focus.position.x,focus.position.y,focus.position.z - 4.5f), Time.unscaledDeltaTime*4);
				}
				else
				{
					Camera.main.GetComponent<CinematicCamera>().enabled = true;
					Time.timeScale = initialTimeScale;
					Player.mainPlayer.transform.SetLayer(0);
				}
				// After 0.6 s, a held press skips the rest of the slow part.
				if (gameOverTime > 0.6f && Input.GetMouseButton(0))
				{
					gameOverTime = 1.25f;
				}
			}
			else
			{
				Time.timeScale = initialTimeScale;
				Time.fixedDeltaTime = Time.timeScale * 0.02F;
			}
		}

		// A combo ends 4 seconds of game time after the last AddCombo. Before any combo
		// lastComboTime is -1, so the clear runs every frame.
		if (Time.time - lastComboTime > 4)
		{
			ClearCombo();
		}
	}

	public static void RestartGame(bool keepState = true)
	{
		main.Restart(keepState);
	}

	public void Restart() {
		Restart(true);
	}

	public void Restart(bool keepState)
	{
		// Restarts are ignored during the first 0.7 s of a game-over sequence, so a tap meant to
		// skip the slow motion does not also reload the scene.
		if (gameOverTime<0 || gameOverTime>0.7f)
		{
			if (keepState)
			{
				// state is static, so this value survives LoadScene; a kept 2 makes Start in the
				// new scene call StartGame.
				state = 2;
			}
			else
			{
				state = 0;
			}
			StopRecording();
			SceneManager.LoadScene("Main");
		}
	}

	public void ShowCharSelect()
	{
		// During the first 3 s of a game-over sequence the button restarts the game instead of
		// opening character select.
		if (gameOverTime<0 || gameOverTime>3)
		{
		state = 1;
		charSelectUI.gameObject.SetActive(true);
		main.charSelectUI.interactable = true;
		main.charSelectUI.blocksRaycasts = true;
		charSelectUI.GetComponent<CharacterSelection>().Show();
		}
		else
		{
			Restart(true);
		}
	}

	public void UpdateCurrentChar()
	{
		// Clears the menu preview; the environment is rebuilt from the selected character below.
		foreach(Transform t in currentCharNode)
		{
			Destroy(t.gameObject);
		}

		DeathEffect.ClearAllEffects();
		foreach (Player p in Player.all)
		{
			if (!p.isPlayer)
			{
				p.InitKidAttachments(CharacterSelection.SelectedCharacter);
			}
		}

		if (castleMaster)
		{
			castleMaster.InitTheme(playerChars[CharacterSelection.charID].prefab);
		}
		if (enviroNode!=null)
		{
			GameObject enviroPrefab = playerChars[CharacterSelection.charID].environment;
			foreach(Transform t in enviroNode)
			{
				// Destroy only takes effect at the end of the frame, so the old environment is
				// hidden first and never shows beside the new one.
				t.gameObject.SetActive(false);
				Destroy (t.gameObject);
			}
			// Characters without their own environment use the one from entry 0.
			if (enviroPrefab == null)
			{
				enviroPrefab = playerChars[0].environment;
			}
			GameObject environment = Instantiate(enviroPrefab);
			environment.transform.parent = enviroNode;
		}
	}

	public void Resume()
	{
		// The pause toggle is on while the game runs and off while paused. The time scale comes
		// back from GameManager.timeScale, not from the value before the pause.
		pauseButton.isOn = true;
		Time.timeScale = GameManager.timeScale;
		Time.fixedDeltaTime = Time.timeScale * 0.02F;
		pauseMenu.SetActive(false);
		ResumeRecording();
		GameManager.PlayAudio(GameManager.AudioID.uiResume);
	}

	public void Pause()
	{
		// Pauses when the game is running, or when GameManager.timeScale is 0, as while the
		// continue screen is open; otherwise the call resumes.
		if (Time.timeScale > 0 || GameManager.timeScale == 0f)
		{
			GameManager.PlayAudio(GameManager.AudioID.uiPause);
			pauseButton.isOn = false;
			Time.timeScale = 0f;
			pauseMenu.SetActive(true);
			PauseRecording();
		}
		else
		{
			Resume();
		}
	}

	public static void HideCharSelect()
	{
		// With state 0, Update fades character select out and deactivates it once alpha reaches 0.
		state = 0;
		main.charSelectUI.interactable = false;
		main.charSelectUI.blocksRaycasts = false;
		main.UpdateCurrentChar();
	}

	public static void SelectChar(int charID)
	{
		CharacterSelection.charID = charID;
		main.UpdateCurrentChar();
	}

	public void ShowGoodieBagScreen()
	{
		GameObject o = Instantiate(goodieBagPrefab);
		// Passing false keeps the prefab's own local layout under the node instead of its world
		// position.
		o.transform.SetParent(goodieBagNode,false);
		o.GetComponent<ShakerMaker>().Show();
		shownGoodieBag = true;

	}

	public static void UpdateInflation()
	{
		// The meter shows how much air is left: deflation 0.3 with maxValue 100 gives 70.
		float amt = 1f-BouncyCastle.main.deflationAmt;

		main.inflationMeter.Value = amt * main.inflationMeter.maxValue;
		// Deflation only ends the run when no game-over sequence is already running.
		if (main.gameOverTime<0)
		{
			if (BouncyCastle.main.deflationAmt >= 1)
			{
				GameOver("Deflation");
			}
		}
	}

	#endregion



	/// <summary>
	/// type is not used here; every cause goes to the same game-over flow. The first one of a run
	/// shows the continue screen, whose Close leads on to the game-over sequence.
	/// </summary>
	public static void GameOver(string type)
	{
		if (main.allowContinue)
		{
			main.allowContinue = false;
			isGameOver = true;
			// Both time scales go to 0, so the game stays frozen until HideContinueScreen restores
			// them or the Close path starts the game-over sequence.
			Time.timeScale = GameManager.timeScale = 0f;
			main.continueUI.SetActive(true);
			return;
		}
		ShowGameOver(0f);
	}

	public static void HideContinueScreen()
	{
		// Also sets gameOverTime back to -1, which cancels any game-over sequence so play can
		// continue.
		GameManager.timeScale = initialTimeScale;
		Time.timeScale = GameManager.timeScale;
		main.continueUI.SetActive(false);
		main.gameUI.SetActive(true);
		main.gameOverTime = -1f;
		isGameOver = false;
		ResumeRecording();
	}

	/// <summary>
	/// Per-run counters for the analytics events. They are created with each UIManager instance and
	/// hold one slot for each of four tutorial steps.
	/// </summary>
	public class GameOverStats
	{
		public int goodieBagsOpened;
		public bool doubleCandyShown;
		public bool adWatched;
		public int newCharsUnlocked;
		public bool clickedThumbnail;

		public int region1Taps;
		public int region2Taps;
		public int region3Taps;

		public int swipes;
		public int taps;
		public int[] tutorialResets = new int[4];
	}

	/// <summary>
	/// Serializable so Unity can store playerChars entries; the list is indexed by character id
	/// throughout this class.
	/// </summary>
	[Serializable]
	public class CharData
	{
		public GameObject prefab;
		public int rarity;
		public int category;
		public int hat;
		public string maleName;
		public string femaleName;
		public Mesh maleMesh;
		public Mesh femaleMesh;
		public GameObject maleFace;
		public GameObject femaleFace;
		public Texture maleTexture;
		public Texture femaleTexture;
		public GameObject killEffect;
		public GameObject environment;

		public string Name
		{
			get
			{
				return prefab.name;
			}
		}

		public string GenderedName
		{
			get
			{
				// An empty gendered name falls back to the prefab name, so a character with no
				// female name shows its prefab name to female players.
				if (CharacterSelection.playerGender == CharacterSelection.Gender.Male)
				{
					return string.IsNullOrEmpty(maleName) ? prefab.name : maleName;
				}
				return string.IsNullOrEmpty(femaleName) ? prefab.name : femaleName;
			}
		}
	}

	public static void SendGameOverClosedStats()
	{
		// Tap regions are reported as whole percentages, truncated. Taps of 3, 1 and 0 give 75, 25
		// and 0. The minimum of 1 keeps the division valid when there were no taps.
		int totalTaps = Mathf.Max(1,main.gameOverStats.region1Taps + main.gameOverStats.region2Taps + main.gameOverStats.region3Taps);
		AnalyticsResult result = Analytics.CustomEvent("GameOverClosed", new Dictionary<string, object>
			{
				{"totalCandy",main.numCoins},
				{"doubleCandyShown",main.gameOverStats.doubleCandyShown},
				{"adWatched",main.gameOverStats.adWatched},
				{"goodieBagsOpened",main.gameOverStats.goodieBagsOpened},
				{"newCharsUnlocked",main.gameOverStats.newCharsUnlocked},
				{"clickedThumbnail",main.gameOverStats.clickedThumbnail},
				{"region1Tap",(main.gameOverStats.region1Taps* 100)/totalTaps},
				{"region2Tap",(main.gameOverStats.region2Taps* 100)/totalTaps},
				{"region3Tap",(main.gameOverStats.region3Taps* 100)/totalTaps}
		});
		print("SendGameOverClosedStats: " + result.ToString());
	}

	public static void SendPurchaseStats(string charName)
	{
		Logger.Log("SendPurchaseStats: " + charName);

		Analytics.CustomEvent("PurchasedCharacter", new Dictionary<string, object>
			{
				{"charName",charName},
				{"sessionTime",(int)Time.time},
				{"sessionPlays",SessionPlays},
				{"totalPlays",TotalPlays},
				{"totalCandy",main.numCoins}
		});
	}

	public static void SendContinueStats(int type)
	{
		Logger.Log("SendContinueStats");
		// The same distance as FinalizeScore, taken at the moment of the continue.
		int score = (int)(Player.mainPlayer.transform.position.x - main.referenceDistance);
		Analytics.CustomEvent("Continue", new Dictionary<string, object>
		{
				{"type",type},
				{"time",SessionTime},
				{"score",score},
				{"sessionTime",(int)Time.time},
				{"candy",main.sessionCoins},
				{"totalCandy",main.numCoins},
				{"plays",SessionPlays},
				{"deathObject",main.killerID}
		});
	}

	static void SendGameOverStats()
	{
		// Reads lastScore and the saved high score, so it has to run after FinalizeScore, as it
		// does in Update.
		AnalyticsResult result = Analytics.CustomEvent("GameOver", new Dictionary<string, object>
			{
				{"time",SessionTime},
				{"sessionTime",(int)Time.time},
				{"distance",lastScore},
				{"bestDistance",PlayerPrefs.GetInt("highScore",0)},
				{"candy",main.sessionCoins},
				{"sessionPlays",SessionPlays},
				{"totalPlays",TotalPlays},
				{"character",Player.mainPlayer.gameObject.name},
				{"tutorial",TutorialEnabled},
				{"deathObject",main.killerID}
		});
		print("SendGameOverStats: " + result.ToString());
	}

	public static void HideCloseCall()
	{
		main.closeCallUI.gameObject.SetActive(false);
	}

	public static void TriggerCloseCall(Vector3 pos)
	{
		// A fixed z of -3.5 puts the popup at a set depth whatever depth the caller passes.
		pos.z = -3.5f;
		main.closeCallUI.gameObject.SetActive(true);
		// The upper bound of the integer Random.Range is exclusive, so any index of the array can
		// be picked.
		string t = main.closeCallStrings[UnityEngine.Random.Range(0, main.closeCallStrings.Length)];
		foreach (TextMesh tm in main.closeCallUI.GetComponentsInChildren<TextMesh>())
		{
			tm.text = t;
		}
		main.closeCallUI.transform.position = pos;
		main.closeCallUI.Play("Anim");
		main.closeCallUI.GetComponentInChildren<ParticleSystem>().Play();
	}

	string killerID = "none";

	public void DisableAds()
	{
		// Saved so that Awake restores NoAds on later launches.
		PlayerPrefs.SetInt("noAds",1);
		NoAds = true;
	}

	static void DisplayGameOverUI()
	{
		// Lifetime totals are kept in PlayerPrefs. Once candy reaches 1000 the larger candy
		// achievement is revealed and given the earlier total, and then it gets each session's
		// amount. With 900 saved and 150 this run, the total becomes 1050 and the achievement gets
		// 900 and then 150. A total of 1200 plus 50 only adds 50.
		SendGameOverStats();
		if (SessionCoins > 0)
		{
			int acvTotalCandy = PlayerPrefs.GetInt("lifetimeCandy", 0);
			int prevAcvTotalCandy = acvTotalCandy;
			acvTotalCandy += SessionCoins;
			PlayerPrefs.SetInt("lifetimeCandy",acvTotalCandy);
			if (acvTotalCandy >= 1000)
			{
				if (prevAcvTotalCandy < 1000)
				{
					SocialManager.RevealAchievement(SocialManager.achievement_collect_10000_candy);
					SocialManager.IncrementAchievement(SocialManager.achievement_collect_10000_candy,prevAcvTotalCandy);
				}
				SocialManager.IncrementAchievement(SocialManager.achievement_collect_10000_candy,SessionCoins);
			}

			SocialManager.IncrementAchievement(SocialManager.achievement_collect_1000_candy,SessionCoins);

		}

		if (SessionBounces > 0)
		{
			// Same pattern for kid bounces with a threshold of 100. The smaller bounce achievement
			// gets every session's bounces.
			int acvTotalKidBounces = PlayerPrefs.GetInt("lifetimeKidBounces", 0);
			int prevAcvTotalKidBounces = acvTotalKidBounces;
			acvTotalKidBounces += SessionBounces;
			PlayerPrefs.SetInt("lifetimeKidBounces",acvTotalKidBounces);
			if (acvTotalKidBounces >= 100)
			{
				if (prevAcvTotalKidBounces < 100)
				{
					SocialManager.RevealAchievement(SocialManager.achievement_bounce_1000_kids);
					SocialManager.IncrementAchievement(SocialManager.achievement_bounce_1000_kids,prevAcvTotalKidBounces);
				}

				SocialManager.IncrementAchievement(SocialManager.achievement_bounce_1000_kids,SessionBounces);

			}

			SocialManager.IncrementAchievement(SocialManager.achievement_bounce_100_kids,SessionBounces);
		}

		if (main.gameUI)
		{
			main.gameUI.SetActive(false);
		}
		if (main.gameOverUI)
		{
			main.gameOverUI.SetActive(true);
		}

		if (main.sessionCoinText)
		{
			// Moves the session candy text into the game-over panel's "SessionCoins" child,
			// keeping its world position.
			main.sessionCoinText.transform.SetParent(main.gameOverUI.transform.Find("SessionCoins"),true);
		}
		main.coinText.gameObject.SetActive(true);

		main.replayThumbnail.transform.parent.parent.gameObject.SetActive(true);
	}

	[HideInInspector]
	public float referenceDistance = -6f;
	Vector3 lastFinalScorePos = Vector3.zero;
	float lastFinalScoreCheckTime;
	public static void FinalizeScore()
	{
		// Distance truncated toward zero: x = 42.7 with reference -6 gives 48.
		int score = (int)(Player.mainPlayer.transform.position.x - main.referenceDistance);
		lastScore = score;

	
		// A run over 35 marks the tutorial as done for later launches.
		if (score > 35)
		{
			PlayerPrefs.SetInt("doneTutorial",1);
		}

		int highScore = PlayerPrefs.GetInt("highScore",0);

		// Every score goes to the social service; only a strictly higher score replaces the saved
		// high score and shows the new-record banner.
		SocialManager.SaveHighScore(score);

		if (score >  highScore)
		{
			highScore = score;
			PlayerPrefs.SetInt("highScore", highScore);
			main.gameOverNewTopScore.SetActive(true);
		}

		main.gameOverScore.text = score.ToString() + "<size=26>m</size>";
		main.gameOverScore.GetComponent<AdvText>().Bulge();
		// The live distance display is turned off so that it does not overwrite the final score.
		main.gameOverScore.GetComponent<DistanceUI>().enabled = false;
	}

	public static void ShowGameOver(float timeout = 0f)
	{
		isGameOver = true;
		// The timeout is the starting value of gameOverTime; a value above 0 skips that much of
		// the slow-motion part.
		main.gameOverTime = timeout;
		main.deathTime = Time.unscaledTime;
	}

	public static void HideGameOverScreen()
	{
		SendGameOverClosedStats();
		main.gameOverUI.SetActive(false);
		// Ends the game-over sequence, which would otherwise show the screen (and count the run)
		// again before the restart.
		main.gameOverTime = -1f;
		// Invoke calls the method by name after 0.5 s. The parameterless Restart keeps state 2, so
		// the reloaded scene starts a new run.
		main.Invoke("Restart",0.5f);
	}

	public void ShowSettingsMenu()
	{
		settingsUI.gameObject.SetActive(true);
	}

	public static void EnablePlayer(int playerID = 0)
	{
		main.scoreText[playerID].gameObject.SetActive(true);
		// Resets that player's score entry and shows its score text; scoreText needs an element at
		// playerID.
		main.score[playerID] = 0;
	}

	public void AddCoins(int amt)
	{
		AddCoin(amt,true);
	}

	/// <summary>
	/// amt may be negative to spend candy. Negative amounts lower numCoins but never sessionCoins,
	/// also while the count is locked. numCoins is saved on every call, locked or not.
	/// </summary>
	public static void AddCoin(int amt = 1, bool bulge = true)
	{
		// While locked, with numCoins 200 and sessionCoins 10, AddCoin(5) leaves 200 and makes
		// sessionCoins 15, and AddCoin(-50) makes 150 and leaves 15.
		if (!candyCountLocked || amt < 0)
		{
			main.numCoins += amt;
			main.coinText.text = main.numCoins.ToString();
			if (bulge)
			{
				main.coinText.Bulge();
			}
		}
		GameManager.PlayAudio(GameManager.AudioID.uiCandyTick);
		if (amt > 0)
		{
			main.sessionCoins+=amt;
		}
		main.sessionCoinText.text = main.sessionCoins.ToString();
		main.sessionCoinText.Bulge();
		PlayerPrefs.SetInt("numCoins",main.numCoins);
	}

	public static void SetMaxProgress(int max)
	{
		// Read back by LevelPercentage as the divisor.
		main.levelProgress.maxValue = max;
	}

	public void ClearCombo()
	{
		// Zeroes both the running and the best combo counts and resets the combo effect.
		currentCombo = 0f;
		comboInt = 0;
		comboEffect.SetCount(0);
	}

	public void ReportBug()
	{
		string email = "support@bouncehouse.example";
		string subject = EscapeURL("Bug Report - Bounce House 1.0");
		string body = EscapeURL("");
		// Builds a mailto link with an escaped subject and an empty body.
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	private string EscapeURL (string url)
	{
		return UnityEngine.WWW.EscapeURL(url).Replace("+","%20");
	}

	public static void EndCombo()
	{
	}

	public void AddCombo()
	{
		// currentCombo goes up by one per hit and comboInt keeps its highest whole value. The
		// candy the combo effect returns for the new count is added through AddCoin.
		currentCombo+=1;
		lastComboTime = Time.time;
		Tutorial.SlamBaby();
		if ((int)currentCombo > comboInt)
		{
			comboInt = (int)currentCombo;
		}
		int candy = comboEffect.SetCount((int)currentCombo);
		if (candy > 0)
		{
			AddCoin(candy);
		}
	}

	public static void ShowScoreUI()
	{
		main.scoreText[0].transform.parent.gameObject.SetActive(true);
	}

	public static bool AddToScore(int amt, int playerID = 0, bool addProgress = true)
	{
		if (amt>0)
		{
			// Before the first round of a tutorial run, each hit still goes through AddCombo, for
			// its candy and its tutorial hook. The counts are then zeroed, so no streak builds up
			// and the score UI stays hidden.
			if (TutorialEnabled && RoundNumber<1)
			{
				main.AddCombo();
				main.comboInt = 0;
				main.currentCombo = 0f;
			}
			else
			{
				main.AddCombo();
				ShowScoreUI();
			}
		}
		return false;
	}

	/// <summary>
	/// Set back to 1 by StartGame.
	/// </summary>
	public static int level = 1;

	/// <summary>
	/// Static, so a slow-motion choice made in StartGame also applies after a scene reload,
	/// starting in Awake. Update, HideContinueScreen and the game-over sequence all return the time
	/// scale to this value.
	/// </summary>
	public static float initialTimeScale = 1f;
}
