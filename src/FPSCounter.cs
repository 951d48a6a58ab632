using UnityEngine;

public class FPSCounter : MonoBehaviour {
	public double updateInterval = 0.5;
	private double accum; // FPS accumulated over the interval
	private double frames; // Frames drawn over the interval
	private double timeleft; // Left time for current interval
	private float lastUpdateTime = 0;
	
	void Start() {
		if (!GetComponent<UnityEngine.UI.Text>()) {
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		
		timeleft = updateInterval;  
	}	
	
	private void OnEnable() {
		// Raises the frame cap while the counter is active so the reading is not limited to 60; it
		// drops back to 60 when disabled.
		Application.targetFrameRate = 250;
	}
	
	private void OnDisable() {
		Application.targetFrameRate = 60;
	}

	// Update is called once per frame
	void Update() {
		frames++;
		if (Time.unscaledTime - lastUpdateTime > updateInterval) {
			// The average over the interval is frames divided by real elapsed time, so 30 frames
			// in 0.5 seconds reads 60.00.
			GetComponent<UnityEngine.UI.Text>().text = "" + (frames / (Time.unscaledTime - lastUpdateTime)).ToString("f2");

			frames = 0;
			lastUpdateTime = Time.unscaledTime;
		}
	}
}
