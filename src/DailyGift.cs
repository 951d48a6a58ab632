/*
 * Grants a gift by showing and initialising the reward object, disabling this button and saving
 * when the next gift is due. The first four gifts use short waits, tracked by the saved introGift
 * streak; every later gift waits four hours.
 */
using UnityEngine;
using System;

public class DailyGift : MonoBehaviour {
	public GameObject rewardObject;
	public bool giveOnStart = false;
	
	public void Start() {
		if (giveOnStart) {
			GiveReward();
		}
	}
	
	public void GiveReward() {
		DateTime newGiftTime = DateTime.Now + TimeSpan.FromHours(4);

		// increment the intro streak -- 5, 15, 30, 60
		int introStreak = PlayerPrefs.GetInt("introGift");
		// After the fourth gift the streak stays at 4, so this block is skipped and the four-hour
		// default applies.
		if (introStreak <= 3) {
			if (introStreak == 0) {
				rewardObject.GetComponent<CandyReward>().candyRange = new Vector2(25, 25);
				
				newGiftTime = DateTime.Now + TimeSpan.FromMinutes(5);
			} else if (introStreak == 1) {
				newGiftTime = DateTime.Now + TimeSpan.FromMinutes(15);
			} else if (introStreak == 2) {
				newGiftTime = DateTime.Now + TimeSpan.FromMinutes(30);
			} else if (introStreak == 3) {
				newGiftTime = DateTime.Now + TimeSpan.FromMinutes(60);
			}
			introStreak += 1;
			PlayerPrefs.SetInt("introGift", introStreak);
		}
		
		rewardObject.gameObject.SetActive(true);
		if (rewardObject.GetComponent<CandyReward>()) {
			rewardObject.GetComponent<CandyReward>().Init();
		}
		
		if (GetComponent<UnityEngine.UI.Button>()) {
			GetComponent<UnityEngine.UI.Button>().interactable = false;
		}
		
		// Stored as the DateTime.ToBinary value in text form; GameOverScreen reads it back with
		// Convert.ToInt64 and DateTime.FromBinary.
		PlayerPrefs.SetString("nextGiftTime", newGiftTime.ToBinary().ToString());

		// on the first launch, the immediate gift should not cancel out the timer for the next gift
		if (introStreak > 1) {
			Notifications.GiftNotification();
		}
	}
}
