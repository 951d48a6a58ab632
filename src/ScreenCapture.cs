/*
 * Renders Camera.main into a temporary render texture of the given size (160x120 by default). It
 * copies the result into a new RGB24 Texture2D, which the caller owns.
 */
using UnityEngine;

public class ScreenCapture {

	public static Texture2D CaptureScreenshot(int resWidth = 160, int resHeight = 120) {
		Camera camera = Camera.main; 
	    RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
	    camera.targetTexture = rt;
	    Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
	    camera.Render();
	    RenderTexture.active = rt;
	    screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
	    screenShot.Apply();
	    
	    camera.targetTexture = null;
	    RenderTexture.active = null; // added to avoid errors
	    GameObject.Destroy(rt);
	    return screenShot;
	}
}
