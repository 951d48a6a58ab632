/*
 * Appends the input field's text as one line to a file under persistentDataPath, then swaps the
 * field for a fading thanks message.
 */
using UnityEngine;
using System.IO;

public class SaveInputToFile : MonoBehaviour {

	public string filename = "output.txt";
	public GameObject thanksText;
	public void SaveToFile () {
		var words = GetComponent<UnityEngine.UI.InputField>().text + "\n";

		var path = Path.Combine(Application.persistentDataPath, filename);
		File.AppendAllText(path, words);

		GetComponent<UnityEngine.UI.InputField>().gameObject.SetActive(false);
		thanksText.SetActive(true);

		thanksText.GetComponent<Animator>().Play("TextFade");
	}
}
