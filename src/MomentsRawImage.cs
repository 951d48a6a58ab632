/*
 * Loops the frames captured by the game's GIF recorder on a RawImage. It shows the next frame once
 * the recorder's frame delay has passed in unscaled time, so Time.timeScale does not affect
 * playback.
 */
using UnityEngine;
using UnityEngine.UI;
using Moments;

public class MomentsRawImage : MonoBehaviour
{
    private Recorder recorder;

    private System.Collections.Generic.List<RenderTexture> frames;
    private int currentFrame = 0;

    private RawImage rawImg;
    private float lastFrameTime = -1;



    // Use this for initialization
    void Start()
    {
        recorder = UIManager.main.gifRecorder.rec;
        frames = recorder.Frames;
        rawImg = GetComponent<RawImage>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.unscaledTime - lastFrameTime > recorder.FrameDelay)
        {
            rawImg.texture = frames[currentFrame];

            currentFrame++;

            lastFrameTime = Time.unscaledTime;

            // Wraps back to the first frame after the last one.
            if (currentFrame >= frames.Count)
            {
                currentFrame = 0;
            }
        }
    }
}
