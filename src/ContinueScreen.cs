using UnityEngine;
using UnityEngine.UI;

public class ContinueScreen : MonoBehaviour
{
	/// <summary>
	/// The clamp shows at most 5, so the screen opens on 5 with extra time, and Close fires below
	/// 0.5 seconds, giving about 5.8 seconds of countdown.
	/// </summary>
	private float countdownTime = 6.3f;
	private int currentTime = -1; // store the current time to avoid continously replacing text once every frame
	public Button continueButton;
	public Button payButton;
	public AdvText countdownText;
	
	private bool countdownPaused;
	
	private void Start()
	{
		continueButton.gameObject.SetActive(Advert.AdvertReady);
		// Continuing costs 50 coins.
		payButton.gameObject.SetActive(UIManager.Coins >= 50);
		
		if (!payButton.gameObject.activeSelf && !continueButton.gameObject.activeSelf) {
			print("No Ad Ready, not enough coins");
			Close();
		}
	}
	
	void Update()
	{
		// While an ad is loading or playing the countdown freezes; once it ends, time runs again.
		if (countdownPaused) {
			if (Advert.showingAdvert || Advert.loading) {
				return;
			}
		}

		// Unscaled time keeps the countdown running even when the game's timeScale is slowed or
		// stopped.
		countdownTime -= Time.unscaledDeltaTime;
		
		// Casting truncates, so 4.9 seconds shows 4; the clamp keeps the display between 1 and 5.
		int curTime = (int)Mathf.Clamp(countdownTime, 1.0f, 5.1f);
		if (currentTime != curTime) {
			// The Animator stays on while 5 is shown and is switched off from 4 down, leaving
			// AdvText's bulge to animate the digits.
			if (curTime < 5) { // play nicely when showing 5, otherwise show grow bounce animation
				GetComponent<Animator>().enabled = false;
			}

			currentTime = curTime;
			countdownText.ReplaceText(curTime.ToString());
			countdownText.Bulge();
		}
		
		if (countdownTime < 0.5f) {
			Close();
		}
	}
	
	public void SkipTime() {
		// Each tap removes one second, letting the player skip to game over sooner.
		countdownTime -= 1;
	}
	
	public void PayCoins() {
		// The same check as the button guards against the coin count changing while the screen
		// is open.
		if (UIManager.Coins >= 50) {
			UIManager.AddCoin(-50, true);
			
			UIManager.HideContinueScreen();
			Player.mainPlayer.Revive();
			
			UIManager.SendContinueStats(1);
		}
	}
	
	public void WatchAd() {
		if (continueButton.interactable) {
			countdownPaused = true;
			
			UIManager.Advert.Show(() => { 
				UIManager.HideContinueScreen();
				Player.mainPlayer.Revive();
				
				UIManager.SendContinueStats(2);
			}, "rewardedVideo");
		}
	}
	
	public void Close() {
		GameManager.timeScale = UIManager.initialTimeScale;
		UIManager.ShowGameOver(1.4f);
		
		gameObject.SetActive(false);
	}
}
