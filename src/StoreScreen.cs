/*
 * Shows whether the remove-ads purchase is owned, using the stored "noAds" flag. After a purchase
 * starts, Update re-checks the flag every frame for up to 20 seconds, until the button switches to
 * its bought state.
 */
using UnityEngine;
using UnityEngine.UI;


using UnityEngine.Purchasing;

public class StoreScreen : MonoBehaviour
{

	float checkingPurchase;
	void Start()
	{
		CheckPurchases();

	}
	public GameObject priceText;
	public GameObject tick;
	public Image button;

	void CheckPurchases()
	{
		if(PlayerPrefs.GetInt(@"noAds", 0) == 1) {
			priceText.SetActive(false);
			tick.SetActive(true);
			// Shows the pressed sprite, also for highlight, and disables the button so it can't be
			// bought again.
			button.sprite = button.GetComponent<Button>().spriteState.pressedSprite;
			SpriteState state =  button.GetComponent<Button>().spriteState;
			state.highlightedSprite = button.sprite;
			button.GetComponent<Button>().spriteState = state;
			button.GetComponent<Button>().enabled = false;
		}
	}

	void Update()
	{
		if(checkingPurchase > 0) {
			checkingPurchase -= Time.deltaTime;
			CheckPurchases();
		}
	}

    public void PurchaseNoAds()
    {
	    if(PlayerPrefs.GetInt(@"noAds", 0) == 0) {
			IAP.Purchaser.BuyProductID(@"com.daldenia.bouncehouse.removeads");
			// Seconds that Update keeps polling.
			checkingPurchase = 20;
		}
    }
}
