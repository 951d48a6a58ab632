/*
 * Shows the store price of productID in the attached Text when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchasePrice : MonoBehaviour {

	public string productID = string.Empty;

	// Use this for initialization
	void Start () {
		GetComponent<Text>().text = IAP.Purchaser.GetProductPrice(productID);
	}
}
