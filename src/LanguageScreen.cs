/*
 * Builds one button per available language, labelling each button in its own language.
 */
using UnityEngine;
using I2.Loc;

public class LanguageScreen : MonoBehaviour {
	public GameObject languageButtonPrefab;

	// Use this for initialization
	void Start () {
		var languages = I2.Loc.LocalizationManager.GetAllLanguages(true);

		foreach (string language in languages) {
			GameObject button = GameObject.Instantiate(languageButtonPrefab);

			// The current language is switched briefly so the lookup returns text in the button's
			// language, then it is restored.
			string tempLanguage = I2.Loc.LocalizationManager.CurrentLanguage;
			I2.Loc.LocalizationManager.CurrentLanguage = language;
			button.GetComponentInChildren<UnityEngine.UI.Text>().text = I2.Loc.ScriptLocalization.Get("GameText/MyLanguage");
			I2.Loc.LocalizationManager.CurrentLanguage = tempLanguage;

			button.GetComponent<LanguageButton>().language = language;

			button.transform.SetParent(transform, false);
		}
	}
}
