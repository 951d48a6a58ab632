/*
 * Creates the texture that Everyplay renders recording thumbnails into and tells Everyplay what
 * size to render. The height follows the screen's short-to-long side ratio. Without
 * non-power-of-two texture support the texture is rounded up to powers of two. thumbnailScale then
 * tells callers which part of that texture holds the picture. OnDestroy frees the texture it made.
 */
using System;
using UnityEngine;

[AddComponentMenu("")]
[DoNotObfuscateNGUI]
internal class EveryplayThumbnailManager : MonoBehaviour
{
	public float aspectRatio { get; private set; }

	public Texture2D thumbnailTexture { get; private set; }

	public Vector2 thumbnailScale { get; private set; }

	private void Start()
	{
		this.Initialize();
	}

	public void Initialize()
	{
		// Runs once and only when recording is supported; otherwise thumbnailTexture stays null.
		if (!this.initialized && Everyplay.IsRecordingSupported())
		{
			this.thumbnailWidth = Mathf.Clamp(this.thumbnailWidth, 32, 2048);
			// Short side over long side, so 1920x1080 gives 0.5625 in either orientation, and a
			// width of 128 gives a height of 72.
			this.aspectRatio = (float)Mathf.Min(Screen.width, Screen.height) / Mathf.Max(Screen.width, Screen.height);
			this.thumbnailHeight = (int)(this.thumbnailWidth * this.aspectRatio);
			this.npotSupported = false;
			this.npotSupported = (SystemInfo.npotSupport > NPOTSupport.None);
			int potWidth = Mathf.NextPowerOfTwo(this.thumbnailWidth);
			int potHeight = Mathf.NextPowerOfTwo(this.thumbnailHeight);
			// Without NPOT support a 128x72 thumbnail gets a 128x128 texture.
			this.thumbnailTexture = new Texture2D((!this.npotSupported) ? potWidth : this.thumbnailWidth, (!this.npotSupported) ? potHeight : this.thumbnailHeight, this.textureFormat, false);
			this.thumbnailTexture.wrapMode = TextureWrapMode.Clamp;
			Everyplay.SetThumbnailTargetTexture(this.thumbnailTexture);
			this.SetThumbnailTargetSize();
			this.initialized = true;
		}
	}

	private void SetThumbnailTargetSize()
	{
		int potWidth = Mathf.NextPowerOfTwo(this.thumbnailWidth);
		int potHeight = Mathf.NextPowerOfTwo(this.thumbnailHeight);
		if (this.npotSupported)
		{
			Everyplay.SetThumbnailTargetTextureWidth(this.thumbnailWidth);
			Everyplay.SetThumbnailTargetTextureHeight(this.thumbnailHeight);
			this.thumbnailScale = new Vector2(1f, 1f);
		}
		else if (this.pixelPerfect)
		{
			Everyplay.SetThumbnailTargetTextureWidth(this.thumbnailWidth);
			Everyplay.SetThumbnailTargetTextureHeight(this.thumbnailHeight);
			// The 128x72 image fills (1, 0.5625) of the 128x128 texture, and that is the part UI
			// code should sample.
			this.thumbnailScale = new Vector2((float)this.thumbnailWidth / potWidth, (float)this.thumbnailHeight / potHeight);
		}
		else
		{
			// Renders stretched over the whole power-of-two texture, so no scaling is needed.
			Everyplay.SetThumbnailTargetTextureWidth(potWidth);
			Everyplay.SetThumbnailTargetTextureHeight(potHeight);
			this.thumbnailScale = new Vector2(1f, 1f);
		}
	}

	private void OnDestroy()
	{
		if (this.initialized)
		{
			if (this.thumbnailTexture)
			{
				UnityEngine.Object.Destroy(this.thumbnailTexture);
			}
			this.thumbnailTexture = null;
			this.initialized = false;
		}
	}

	public int thumbnailWidth = 128;

	public bool pixelPerfect;

	public TextureFormat textureFormat = TextureFormat.RGBA32;

	/// <summary>
	/// The first assignment in Initialize is replaced at once by the platform check.
	/// </summary>
	private bool npotSupported;

	private bool initialized;

	private int thumbnailHeight;
}
