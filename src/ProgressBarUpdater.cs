/*
 * Animates a progress bar and its count text from initalCount to targetCount over 1/blendSpeed
 * seconds, after an initial delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarUpdater : MonoBehaviour {
	public Text countText;

	public Text countText2;

	public string textFormat = "{0}/{1}";

	public string textFormat2 = string.Empty;
	public ProgressBar progressBar;

	public int initalCount = 0;
	public int targetCount = 1;
	public bool setCountTextPosition = false;
	public float blendSpeed = 1;
	public float delay = 0.5f;
	float blendAmt = 0;
	float count = 0;

	
	// Use this for initialization
	void Start () {
		count = initalCount;
		// Starting blendAmt below zero holds the bar at initalCount for delay seconds, because
		// Lerp clamps t to 0..1. For example, delay 0.5 and blendSpeed 2 give -1, which reaches 0
		// after 0.5 s and 1 after 1 s.
		blendAmt = -delay*blendSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		blendAmt += Time.deltaTime*blendSpeed;
		count = Mathf.Lerp(initalCount, targetCount, blendAmt);
		progressBar.Value = count;
		if (setCountTextPosition) {
			if (count < progressBar.maxValue*.55f) {
				countText.alignment = TextAnchor.MiddleRight;
			}
			else {
				countText.alignment = TextAnchor.MiddleLeft;
			}
		}

		textFormat = XUtils.Translate(textFormat);
		countText.text = string.Format(textFormat, (int)count, targetCount, (int)Mathf.Clamp(progressBar.maxValue-count, 0, progressBar.maxValue));

		if (countText2) {
			countText2.text = string.Format(textFormat2, (int)count, targetCount, (int)Mathf.Clamp(progressBar.maxValue-count, 0, progressBar.maxValue));
		}
	}
}
