/*
 * Shows the main player's horizontal distance past UIManager.main.referenceDistance, refreshing at
 * most every 0.2 unscaled seconds and only when the whole-meter value changes.
 */
using UnityEngine;

public class DistanceUI : MonoBehaviour {
	private UnityEngine.UI.Text text;
	private int lastDist;
	public int mSize = 20;
	
	private float lastUpdateTime = -2;

	// Use this for initialization
	void Start() {
		text = GetComponent<UnityEngine.UI.Text>();
	}
	
	// Update is called once per frame
	void Update() {
		if ((Time.unscaledTime - lastUpdateTime) > 0.2f && Player.mainPlayer != null) {
			lastUpdateTime = Time.unscaledTime;
			
			// Truncates toward zero, so x 152.7 with a reference of 10 gives 142; negative results
			// are not shown.
			int dist = (int)(Player.mainPlayer.transform.position.x - UIManager.main.referenceDistance);
			if (dist >= 0 && dist != lastDist) {
				lastDist = dist;
				
				text.text = dist + "<size=" + mSize + ">m</size>";
			}
		}
	}
}
