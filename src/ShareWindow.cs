/*
 * Shares the game's GIF replay. If the recording is still running, ShareReplay shows an overlay,
 * and Update shrinks it as progress rises and shares the file once recording finishes.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShareWindow : MonoBehaviour
{
	public Image processingOverlay;

	void Update()
	{
		if(processingOverlay.gameObject.activeSelf) {
			// Progress is read on a 0–100 scale, so a progress of 40 leaves the overlay 0.6 full.
			processingOverlay.fillAmount = Mathf.Clamp01(1-UIManager.main.gifRecorder.Progress/100);
			if(UIManager.main.gifRecorder.Finished) {
				processingOverlay.gameObject.SetActive(false);
				DoShare(UIManager.main.gifRecorder.LastFile, "gif");
			}
		}
	}

	public void ShareReplay()
	{
		UIManager.main.gameOverStats.clickedThumbnail = true;
		if(!UIManager.main.gifRecorder.Finished) {
			processingOverlay.gameObject.SetActive(true);
		} else {
			DoShare(UIManager.main.gifRecorder.LastFile, "gif");
		}
	}

	public static void DoShare(string file, string type)
	{
		Share.ShareImage("Bounce House Replay", 
						"Bounce House Replay", 
						XUtils.Translate("How far can you bounce?!") + " \n#bouncehouse  game-site.example",
						file, 
						type);
	}
}
