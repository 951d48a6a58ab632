/*
 * Switches the localization language when a language button is pressed, then hides the object two
 * parents up.
 */
using UnityEngine;
using I2.Loc;

public class LanguageButton : MonoBehaviour {

	public string language = "English";

	public void ChangeLanguage() {
		if (LocalizationManager.HasLanguage(language, true, true, true)) {
			LocalizationManager.CurrentLanguage = language;
		}

		transform.parent.parent.gameObject.SetActive(false);
	}
}
