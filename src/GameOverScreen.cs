/*
 * Drives the game-over screen. On Start it captures a thumbnail, updates the running candy average
 * and chooses which slide-in panels to show. LateUpdate then refreshes the gift and quest
 * countdowns, tracks goodie bag progress and, once the player stops or taps, spawns the session
 * candy as particles. Most panel choices are made by setting Animator bools such as doubleCandy,
 * questComplete and isGameOver. Ad-backed actions pass a callback to UIManager.Advert.Show, and
 * PlayPressed settles coins against the total that SpawnCandy recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;


using ArabicSupport;

public class GameOverScreen : MonoBehaviour
{
	public string[] tipStrings = new string[] {};
	
	public GameObject shakerMakerButton;
	public GameObject dailyGiftButton;
	public GameObject otherSlider;
	public GameObject[] goodieBagNodes;
	public GameObject[] goodieBagProgressNodes;
	
	private Vector3 sessionCoinScale = Vector3.one;
	public UnityEngine.UI.Text doubleCandyText;
	public UnityEngine.UI.Text doubleCandyText2;
	public GameObject doubleCandySubUI;
	public GameObject questProgressSubUI;
	public GameObject questTimerSubUI;
	public GameObject tipSubUI;
	public GameObject rateGameSubUI;
	
	public ParticleSystem[] sessionCandyPFX;
	public AdvText sessionCandyText;
	public ParticleSystem[] doubleCandyPFX;
	
	
	public UnityEngine.UI.Text candyText;
	
	private DateTime nextQuestTime = DateTime.MinValue;
	
	private DateTime nextGiftTime = DateTime.MinValue;
	public UnityEngine.UI.Text giftTimerText;
	public GameObject questTimerIcon;
	public UnityEngine.UI.Text questTimerText;
	
	public UnityEngine.UI.Text questText;
	public UnityEngine.UI.Text questRewardText;
	public CandyReward questCandyReward;
	public ProgressBarUpdater questProgress;
	public ProgressBarUpdater goodieBagProgress;
	
	public UnityEngine.UI.RawImage thumbnailImage;
	
	/// <summary>
	/// Public and static so the stop can be reported from outside this screen; Start clears it for
	/// each new screen.
	/// </summary>
	public static bool playerHasStopped = false;
	
	private bool questComplete = false;
	private bool doubledCandy;
	
	private int sessionCoins;
	
	private int targetCandyAmt; // candy player bagged from session -- not including other sources of income like quest rewards
	
	/// <summary>
	/// Static, so the running average carries over between game-over screens.
	/// </summary>
	private static int averageCandy = 21;
	
	private float startTime;
	
	private bool shownInterstitial; // should only show one interstitial per game over
	/// <summary>
	/// lastInterstitialTime and pendingInterstitial are static, so the ad cooldown and any deferred
	/// ad carry over into later game-over screens.
	/// </summary>
	private static float lastInterstitialTime;
	private static bool pendingInterstitial;
	
	private int pendingCandy;
	
	private float lastTimerUpdate;
	
	public GameObject doubleGiftNode;

	void Start() {
		startTime = Time.time;
		playerHasStopped = false;

		sessionCoins = UIManager.SessionCoins;
		
		thumbnailImage.texture = ScreenCapture.CaptureScreenshot(160, 120);
		
		// record custom moment
		if (UIManager.SessionCoins > 0)
			SocialManager.RecordEvent(SocialManager.EventType.CoinsCollected, (uint)UIManager.SessionCoins);
		

		// Integer running average with a bias of 2: an average of 21 over 3 plays and 30 candy
		// this session gives (2 + 30 + 63) / 4 = 23.
		averageCandy = (2 + UIManager.SessionCoins + averageCandy * UIManager.SessionPlays) / (UIManager.SessionPlays + 1);
		print("Avg candy: " + averageCandy + "     " + UIManager.SessionCoins + "  " + UIManager.SessionPlays);
		

		InitSlideIns();
	}
	
	private void InitSlideIns() {
		// Counts the slide-in panels already shown; the rate, tip or timer panel is added only
		// when at most one is shown and the gift button is hidden.
		int elements = 0;

		GetComponent<Animator>().SetBool("noAdsIAP", UIManager.NoAds);
		
		#region Shaker Maker / Goodie Bag ui
		// With enough coins for ShakerMaker, the goodie bag nodes replace the progress nodes;
		// otherwise the progress bar starts at the current coin count and counts as a panel.
		if (UIManager.Coins >= ShakerMaker.cost) {
			foreach (var goodieBagNode in goodieBagNodes) {
				goodieBagNode.SetActive(true);
			}
			
			foreach (var goodieBagProgressNode in goodieBagProgressNodes) {
				goodieBagProgressNode.SetActive(false);
			}
		}
		else {
			foreach (var goodieBagNode in goodieBagNodes) {
				goodieBagNode.SetActive(false);
			}
			
			foreach (var goodieBagProgressNode in goodieBagProgressNodes) {
				goodieBagProgressNode.SetActive(true);
			}
			
			elements++;
			
			goodieBagProgress.initalCount = UIManager.Coins;
			goodieBagProgress.targetCount = UIManager.Coins;
		}
		#endregion


		nextGiftTime = DateTime.MinValue;
		// A missing or unreadable saved time leaves MinValue, which makes the gift show as ready.
		try {
			long giftTimeBinary = Convert.ToInt64(PlayerPrefs.GetString("nextGiftTime"));
			nextGiftTime = DateTime.FromBinary(giftTimeBinary);
		}
		catch {}
		
		if (nextGiftTime <= DateTime.Now) {
			dailyGiftButton.SetActive(true);
			elements++;
		}
		else {
			dailyGiftButton.SetActive(false);
		}
		
		
		
		// Update the average score
		if (Quest.CompletedQuest || UIManager.SessionCoins > averageCandy) {
			// Double candy is offered after a completed quest or an above-average session, but
			// never during the tutorial.
			if (!UIManager.TutorialEnabled) {
				UIManager.main.gameOverStats.doubleCandyShown = true;
				
				GetComponent<Animator>().SetBool("doubleCandy", true);
				doubleCandyText.text = (UIManager.SessionCoins * 2).ToString();
				doubleCandyText2.text = doubleCandyText.text;
				
				// Raises the bar for the next offer: an average of 23 with 30 candy gives max(30,
				// 5 + 34) = 39.
				averageCandy = Mathf.Max(UIManager.SessionCoins, 5 + (int)(averageCandy * 1.5f));
				
				// QUESTS
				if (Quest.CompletedQuest) {
					if (questText) {
						questText.text = Quest.main.QuestString();
					}
					
					if (UIManager.NoAds) {
						// Uses integer division, so a quest reward of 100 gives a fixed range of 5
						// with NoAds and 10 otherwise.
						questCandyReward.candyRange = new Vector2(Quest.main.lastQuestReward / 20, Quest.main.lastQuestReward / 20);
					}
					else {
						questCandyReward.candyRange = new Vector2(Quest.main.lastQuestReward / 10, Quest.main.lastQuestReward / 10);
					}
					
					questRewardText.text = "+" + Quest.main.lastQuestReward;
					questComplete = true;
					
					GetComponent<Animator>().SetBool("questComplete", true);
					
					questProgress.initalCount = Quest.InitialValue;
					questProgress.targetCount = Quest.TargetValue;
					
					questProgress.progressBar.maxValue = Quest.TargetValue;
				}
			}
		}
		
		print(elements + "   " + dailyGiftButton.activeSelf);
		if (elements <= 1 && !dailyGiftButton.activeSelf) {
			try {
				bool ratedGame = PlayerPrefs.GetInt("ratedGame", 0) > 0;
				
				if (!ratedGame && rateGameSubUI) {
					otherSlider.SetActive(true);
					rateGameSubUI.SetActive(true);
					tipSubUI.SetActive(false);
					questTimerSubUI.SetActive(false);
					
					// Marked as rated as soon as the prompt is displayed, so it appears at most
					// once per saved preferences.
					PlayerPrefs.SetInt("ratedGame", 1);
				}
				else if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.65f) {
					// show tips
					otherSlider.SetActive(true);
					tipSubUI.SetActive(true);
					questTimerSubUI.SetActive(false);
					
					// Picks a random tip; an empty tipStrings throws here, and the handler below
					// logs it.
					tipSubUI.GetComponentInChildren<UnityEngine.UI.Text>().text = string.Format(XUtils.Translate("TIP: {0}"), XUtils.Translate(tipStrings[UnityEngine.Random.Range(0, tipStrings.Length)]));
				}
				else {
					ShowTimer();
				}
			}
			catch (Exception e) {
				Logger.Log(e.ToString());
			}
		}
	}
	
	/// <summary>
	/// Plays the free-with-IAP animation for NoAds players; otherwise the ad version plays only if
	/// a rewarded video is ready, and with neither nothing plays.
	/// </summary>
	public void CheckShowDoubleGift() {
		if (UIManager.NoAds) {
			doubleGiftNode.GetComponent<Animator>().Play("DoubleGift-FreeWithIAP");
		}
		else if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo")) {
			doubleGiftNode.GetComponent<Animator>().Play("DoubleDailyGift");
		}
	}
	
	public void ShowTimer() {
		// if we never managed to show the notification prompt yet, this is the last chance to show it before we close for the day
		if (Notifications.needToShowRequestWindow) {
			Notifications.needToShowRequestWindow = false;
			UIManager.RequestShowNotifications();
		}
		
		try {
			// The timers panel replaces the tip only when no gift is ready to claim; the saved
			// times are read again here because LateUpdate keeps formatting them.
			if (!dailyGiftButton.activeSelf) {
				tipSubUI.SetActive(false);
				questTimerSubUI.SetActive(true);
				
				// gift timer
				try {
					long giftTimeBinary = Convert.ToInt64(PlayerPrefs.GetString("nextGiftTime"));
					nextGiftTime = DateTime.FromBinary(giftTimeBinary);
				}
				catch {}
				
				// quest timer
				try {
					long questTimeBinary = Convert.ToInt64(PlayerPrefs.GetString("nextQuestTime"));
					nextQuestTime = DateTime.FromBinary(questTimeBinary);
				}
				catch {}
				
				otherSlider.SetActive(true);
				// The quest countdown shows only while no quest is active and the next one is
				// still in the future.
				if (Quest.main == null && nextQuestTime > DateTime.Now) {
					SetTimeUI(questTimerText, nextQuestTime);
				}
				else {
					questTimerIcon.SetActive(false);
					questTimerText.gameObject.SetActive(false);
				}
				SetTimeUI(giftTimerText, nextGiftTime);
			}
		}
		catch (Exception e) {
			Logger.Log(e.ToString());
		}
	}
	
	/// <summary>
	/// Formats the remaining time as H:MM:SS from its Hours, Minutes and Seconds parts, so 1 h 5
	/// min 3 s shows 1:05:03; a time already passed shows 0:00:00.
	/// </summary>
	void SetTimeUI(UnityEngine.UI.Text textComponent, DateTime time) {
		if (DateTime.Now >= time) {
			textComponent.text = "0:00:00";
		}
		else {		
			TimeSpan delta = (time - DateTime.Now);
			textComponent.text = string.Format("{0}:{1:00}:{2:00}", delta.Hours, delta.Minutes, delta.Seconds);
		}
	}
	
	public void CloseDoubleCandyScreen() {
		GetComponent<Animator>().SetBool("doubleCandy", false);
	}
	public void FreeGift() {
		dailyGiftButton.SetActive(false);
	}
	
	
	public void CheckShowInterstitial() {
		if (!shownInterstitial) {
			// An interstitial is due on the 4th play, on any play count divisible by 10, or when
			// an earlier one was deferred.
			if (pendingInterstitial || UIManager.SessionPlays == 4 || UIManager.SessionPlays % 10 == 0) {
				// Within 180 seconds of the last interstitial the ad is deferred rather than
				// shown; it is also deferred while the double candy offer is open.
				if (UnityEngine.Time.unscaledTime - lastInterstitialTime < 180 /* seconds */) {
					pendingInterstitial = true;
				}
				else {
					pendingInterstitial = false;
					
					if (GetComponent<Animator>().GetBool("doubleCandy")) {
						// wait till next screen
						pendingInterstitial = true;
					}
					else {
						if (!UIManager.NoAds && UnityEngine.Advertisements.Advertisement.IsReady("video")) {
							lastInterstitialTime = UnityEngine.Time.unscaledTime;
							
							shownInterstitial = true;
							UIManager.Advert.Show(() => {
							}, "video");
						}
					}
				}
			}
		}
	}
	
	void LateUpdate() {
		// The countdown texts refresh about once per second.
		if (Time.time - lastTimerUpdate > 0.99f) {
			lastTimerUpdate = Time.time;
			
			SetTimeUI(giftTimerText, nextGiftTime);
			SetTimeUI(questTimerText, nextQuestTime);
		}

		// update the progress bar
		if (goodieBagProgress && goodieBagProgress.targetCount < UIManager.Coins) {
			// Crossing ShakerMaker.cost while the progress bar is visible starts the unlock; the
			// bar's target then follows the coin count.
			if (goodieBagProgress.targetCount <= ShakerMaker.cost && UIManager.Coins >= ShakerMaker.cost && goodieBagProgress.gameObject.activeInHierarchy) {
				UnlockShakerMaker();
			}
			goodieBagProgress.targetCount = UIManager.Coins;
		}

		if (UIManager.Coins < ShakerMaker.cost && UIManager.main.shownGoodieBag) {
			shakerMakerButton.SetActive(false);
		}
		
		// Because && binds tighter than ||, the sequence runs once the player has stopped and 1.65
		// seconds have passed, while the mouse is held, or once the session candy particles are
		// active.
		if (playerHasStopped && Time.time - startTime > 1.65f || 
			Input.GetMouseButton(0) || 
			(sessionCandyPFX[0] != null && sessionCandyPFX[0].gameObject.activeSelf)
		)
		{
			if (playerHasStopped && Time.time - startTime > 1.65f) {
				UIManager.StopRecording();
			}
			
			if (!UIManager.main.shownGoodieBag) {
				shakerMakerButton.SetActive(true);
			}
			
			GetComponent<Animator>().SetBool("isGameOver", true);
			
			if (sessionCandyPFX[0] != null) {
				if (!GetComponent<Animator>().GetBool("doubleCandy")) {
					// Active particles mark the candy as already spawned, so this runs once; after
					// that the session coin text shrinks toward zero at 2 units per second.
					if (!sessionCandyPFX[0].gameObject.activeSelf && !doubledCandy) {
						UIManager.candyCountLocked = false; // allow to show the count-up updates
	
						SpawnCandy(UIManager.SessionCoins, sessionCandyPFX);	
						sessionCandyText.text = "+" + UIManager.SessionCoins;
						sessionCandyText.Bulge();
						sessionCandyText.DoFade();

						sessionCoinScale = UIManager.main.sessionCoinText.transform.localScale;
					}

					sessionCoinScale = Vector3.MoveTowards(sessionCoinScale, Vector3.zero, Time.deltaTime * 2);
					UIManager.main.sessionCoinText.transform.localScale = sessionCoinScale;
				}
			}

			// While the double offer is open, its amount follows session candy that is still
			// arriving, so 18 shows 36.
			if (!doubledCandy && sessionCoins != UIManager.SessionCoins && GetComponent<Animator>().GetBool("doubleCandy")) {
				sessionCoins = UIManager.SessionCoins;
				
				doubleCandyText.text = (UIManager.SessionCoins * 2).ToString();
				doubleCandyText2.text = doubleCandyText.text;
			}
		}
	}
	
	
	void SpawnCandy(int count, ParticleSystem[] ps) {
		// Splits count between ps[0], which emits final particles, and ps[1], which emits
		// remainder particles with AddCoins.amt set to multiplier - 1, so that final + remainder *
		// (multiplier - 1) equals count. For example, 25 gives multiplier 3, remainder 8 and final
		// 9, and 9 + 8 * 2 = 25; with a count below 10, all of it goes to ps[0].
		int multiplier = 1 + count / 10;
		
		int remainder = count / multiplier;
		int final = count - remainder * (multiplier - 1);
		
		print("SpawnCandy: " + count + " -> " + final + " + " + remainder + "*" + (multiplier - 1));
		
		// If SessionCoins is still below this total when play is pressed, PlayPressed adds the
		// difference.
		targetCandyAmt = UIManager.SessionCoins + count;
		ps[0].gameObject.SetActive(true);
		ps[0].Emit(final);
		
		if (multiplier > 1) {
			ps[1].GetComponent<AddCoins>().amt = multiplier - 1;
			ps[1].Emit(remainder);
		}
		else {
			ps[1].gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Guarded by doubledCandy, so the double reward spawns at most once; it spawns twice the
	/// session candy and needs exactly two particle systems.
	/// </summary>
	public void SpawnDoubleCandy() {
		if (doubledCandy) return;
				
		UIManager.main.gameOverStats.adWatched = true;
		
		doubledCandy = true;

		CloseDoubleCandyScreen();
		
		GameManager.PlayAudio(GameManager.AudioID.uiCandyAwarded);

		if (doubleCandyPFX.Length == 2) {
			UIManager.candyCountLocked = false; // allow the count to go through since we're not allowing them to quit now
			
			int basicCandyAmt = UIManager.SessionCoins * 2;
			
			SpawnCandy(basicCandyAmt, doubleCandyPFX);
		}
	}
	
	
	/// <summary>
	/// The reward spawns in the callback passed to UIManager.Advert.Show, not here.
	/// </summary>
	public void DoubleEarnedCoins() {
		if (doubledCandy) return;
		
		UIManager.Advert.Show(() => { SpawnDoubleCandy(); }, "rewardedVideo");
	}
	
	public void DoubleDailyGift() {
		UIManager.Advert.Show(() => { UIManager.main.freeDoubleDailyGift.gameObject.SetActive(true); }, "rewardedVideo");
	}
	
	
	public void PlayPressed() {
		UIManager.SendGameOverClosedStats();
	
		if (UIManager.SessionCoins < targetCandyAmt)
			UIManager.AddCoin(targetCandyAmt - UIManager.SessionCoins); // earned some candy during the time spent in the GameOver screen
		
		UIManager.RestartGame(true);
	}
	
	
	IEnumerator WaitAndEnable() {
		// Reactivates the goodie bag nodes every 0.4 seconds for as long as the coroutine runs;
		// UnlockShakerMaker starts it.
		for (;;) {
			yield return new WaitForSeconds(0.4f); // to allow for pop up anim to show up
			
			foreach (var goodieBagNode in goodieBagNodes) {
				goodieBagNode.SetActive(true);
			}
		}
	}
	
	public void UnlockShakerMaker() {
		GetComponent<Animator>().SetBool("unlockGoodieBag", true);
		
		StartCoroutine(WaitAndEnable());
	}
}
