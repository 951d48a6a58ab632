/*
 * Tracks the single active quest through the static main instance; game code reports to it via
 * CheckQuest, Fail and SetQuestProgress. Start loads the quest index and progress from
 * PlayerPrefs, or quest 0 in the tutorial, and hides itself while a stored cooldown lies in the
 * future. Completing a quest records its reward, advances the index, saves it and sets a one-hour
 * cooldown. Every static entry point returns early when main is null or inactive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Quest : MonoBehaviour {

	public static Quest main = null;

	public Text text;
	public AdvText countText;
	public ProgressBar progressBar;
	public int maxCount = 5;
	public int currentCount = 0;

	public QuestEvent currentEventType;
	Animation anim;
	public bool complete = false;

	public bool singleRound = true;

	/// <summary>
	/// These static getters fall back to defaults when no quest is active, so callers need no null
	/// check.
	/// </summary>
	public static bool CompletedQuest {
	get {
		return main != null && main.complete;
			}
	}

	public static int CurrentProgress {
		get {
			return main == null ? 0 : main.currentCount;
		}
	}

	public static int InitialValue {
		get {
			return main != null ? main.initalValue : 0;
		}
	}

	public static int TargetValue {
		get {
			return main != null ? main.targetValue : 100;
		}
	}

	/// <summary>
	/// Indexed by QuestEvent value, so the order must match the enum; {0} receives maxCount.
	/// </summary>
	string[] questStrings = new string[] {
		"Pop {0} balloons",
		"Bounce {0} kids",
		"Steal {0} candy",
		"Have {0} close calls",
		"Avoid {0} blocks"
	};

	public enum QuestEvent
	{
		PopBalloon,
		BounceKid,
		StealCandy,
		CloseCalls,
		AvoidBlocks
	};

	[System.Serializable]
	public class QuestData
	{
		public QuestEvent type;
		public int max = 2;
		public bool singleRound = true;
		public int reward = 20;
	}

	public List<QuestData> quests = new List<QuestData>();
	public int initalValue;
	public int targetValue;
	public int lastQuestReward = 20;
	public bool stayOnScreen = false;
	public int currentQuest = 0;


	void Start () {
		main = this;
		anim = GetComponent<Animation>();
		if (UIManager.TutorialEnabled) {
			currentQuest = 0;
			InitQuest();
			text.gameObject.SetActive(false);
		}
		else {
			currentCount = PlayerPrefs.GetInt("QuestProgress", 0);
			currentQuest = PlayerPrefs.GetInt("CurrentQuest", 1);
			// Outside the tutorial the index restarts at 1, so quest 0 is reached only through the
			// tutorial path.
			if (currentQuest >= main.quests.Count) {
				currentQuest = 1;
			}


			var nextQuestTime = DateTime.MinValue;
			// A missing or unparsable timestamp leaves MinValue, which lets the quest start.
			try {
				nextQuestTime = DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("nextQuestTime")));
			}
			catch {
			}
			
			if (nextQuestTime > DateTime.Now)
			{
				// Clearing main turns every static entry point into a no-op during the cooldown.
				gameObject.SetActive(false);
				main = null;
			}
			else {
				if (currentQuest > quests.Count) {
					currentQuest = 1;
				}
				InitQuest();
			}
		}
	}

	void OnDestroy() {
		if (main == this) {
			main = null;
		}
	}

	public string QuestString() {
		string s = questStrings[(int)currentEventType];

		//try localized string
		string localizedString = I2.Loc.ScriptLocalization.Get("GameText/"+s);
		if (!string.IsNullOrEmpty(localizedString)) {
			s = localizedString;
		}

		if (singleRound) {
			// The wrapper is applied first and maxCount is formatted last. With an untranslated
			// wrapper and max 5, this gives "Pop 5 balloons in one play".
			s = string.Format(XUtils.Translate("{0} in one play"), s);
		}

		return string.Format(s, maxCount);
	}

	void InitQuest() {
		if (currentQuest > quests.Count) {
			gameObject.SetActive(false);
			return;
		}

		currentEventType = quests[currentQuest].type;
		maxCount = quests[currentQuest].max;
		singleRound = quests[currentQuest].singleRound;
		text.text = QuestString();
		countText.text = currentCount.ToString()+"/"+maxCount;
		progressBar.Value = 100.0f * ((float)currentCount/maxCount);
		initalValue = currentCount;
		targetValue = maxCount;

		if (stayOnScreen) {
			anim.Play("QuestSlideIn");
		}
	}

	public static void Fail() {
		if (main == null || !main.gameObject.activeSelf)
			return;

		if (main.anim) {
			main.anim["QuestFail"].layer = 2;
			main.anim.CrossFade("QuestFail", 0.15f, PlayMode.StopAll);
		}

	}

	public static void SetQuestProgress(int count) {
		if (main == null || !main.gameObject.activeSelf)
			return;

		main.currentCount = count;
		// Progress for single-round quests and tutorial quests is not persisted.
		if (!main.singleRound && !UIManager.TutorialEnabled) {
			PlayerPrefs.SetInt("QuestProgress", main.currentCount);
		}

		main.countText.text = main.currentCount+"/"+main.maxCount;
		main.progressBar.Value = 100.0f * ((float)main.currentCount/main.maxCount);

		// On completion, the reward is kept in lastQuestReward and the index advances, wrapping to
		// 1 past the last quest.
		if (main.currentCount >= main.maxCount) {
			main.lastQuestReward = main.quests[main.currentQuest].reward;

			//next quest
			main.currentQuest++;
			if (main.currentQuest >= main.quests.Count) {
				main.currentQuest = 1;
			}

			main.complete = true;
			if (main.anim) {
				main.anim["QuestComplete"].layer = 2;
				main.anim.CrossFade("QuestComplete", 0.25f, PlayMode.StopAll);
			}

			if (!UIManager.TutorialEnabled) {
				PlayerPrefs.SetInt("QuestProgress", 0);
				PlayerPrefs.SetInt("CurrentQuest", main.currentQuest);

				// The next quest unlocks one hour later; Start compares this stored binary
				// DateTime with DateTime.Now.
				DateTime nextQuestTime = DateTime.Now + TimeSpan.FromHours(1);
				PlayerPrefs.SetString("nextQuestTime", nextQuestTime.ToBinary().ToString());
				Notifications.QuestNotification();
			}
		}
		else if (!main.stayOnScreen && main.anim){
			main.anim["QuestProgress"].layer = 1;
			main.anim["QuestProgress"].time = 0;
			// The progress pulse restarts only if the Quest clip is not playing or is past 60% of
			// its length.
			if (!main.anim.IsPlaying("Quest") || main.anim["Quest"].time > main.anim["Quest"].length*0.6f)
			main.anim.CrossFade ("QuestProgress", 0.35f);
		}
	}

	public static void CheckQuest(QuestEvent eventType, int data = 0) {
		if (main == null || !main.gameObject.activeSelf) {
			return;
		}

		if (eventType == main.currentEventType) {
			// Counting stops at maxCount, so matching events after completion change nothing.
			if (main.currentCount < main.maxCount) {
				main.currentCount++;

				SetQuestProgress(main.currentCount);
			}
		}
	}
}
