// Stand-in for the Everyplay video-recording plug-in: recording is supported, and the thumbnail
// texture and height the game hands over are kept. Also its [DoNotObfuscateNGUI] marker attribute.
using System;
using UnityEngine;

public static class Everyplay
{
	public static Texture2D ThumbnailTargetTexture { get; private set; }

	public static int ThumbnailTargetTextureHeight { get; private set; }

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static void SetThumbnailTargetTexture(Texture2D texture)
	{
		ThumbnailTargetTexture = texture;
	}

	public static void SetThumbnailTargetTextureWidth(int width)
	{
	}

	public static void SetThumbnailTargetTextureHeight(int height)
	{
		ThumbnailTargetTextureHeight = height;
	}
}

[AttributeUsage(AttributeTargets.All)]
public class DoNotObfuscateNGUI : Attribute
{
}
