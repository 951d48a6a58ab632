// Stand-in for the Moments GIF recorder plug-in (Moments.Recorder): while recording it keeps the
// last few seconds of frames at its frame rate (blank RenderTextures, since nothing is drawn);
// Save writes a real GIF of those frames (grey, one per kept frame) under
// Application.persistentDataPath over the next frames, reporting progress and then the file.
using System;
using System.Collections.Generic;
using System.IO;
using SixLabors.ImageSharp;
using UnityEngine;
using Rgba32 = SixLabors.ImageSharp.PixelFormats.Rgba32;
using GifImage = SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>;

namespace Moments
{
	public enum RecorderState
	{
		Recording,
		Paused,
		PreProcessing
	}

	public sealed class Recorder : MonoBehaviour
	{
		const int FramesEncodedPerUpdate = 5;

		[SerializeField]
		int m_Width = 320;

		[SerializeField]
		int m_Height = 200;

		[SerializeField]
		int m_FramePerSecond = 15;

		[SerializeField]
		int m_BufferSize = 3;

		[SerializeField]
		int m_Repeat = 0;

		/// <summary>The kept frames, oldest first; at most FramePerSecond * BufferSize of them.</summary>
		public List<RenderTexture> Frames = new List<RenderTexture>();

		public Action<int, float> OnFileSaveProgress;
		public Action<int, string> OnFileSaved;

		RecorderState state = RecorderState.Paused;
		float m_Time;

		static int nextWorkerId;
		int workerId;
		string savePath;
		int frameCount;
		int encodedFrames;
		GifImage gif;

		public RecorderState State
		{
			get { return state; }
		}

		/// <summary>Seconds each frame is shown.</summary>
		public float FrameDelay
		{
			get { return 1f / m_FramePerSecond; }
		}

		public void Record()
		{
			if (state == RecorderState.PreProcessing)
			{
				Debug.LogWarning("Moments: attempting to resume recording during the pre-processing step.");
				return;
			}
			state = RecorderState.Recording;
		}

		public void Pause()
		{
			if (state == RecorderState.PreProcessing)
			{
				Debug.LogWarning("Moments: attempting to pause recording during the pre-processing step.");
				return;
			}
			state = RecorderState.Paused;
		}

		public void Save()
		{
			if (state == RecorderState.PreProcessing || gif != null)
			{
				Debug.LogWarning("Moments: attempting to save during the pre-processing step.");
				return;
			}
			savePath = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".gif");
			workerId = ++nextWorkerId;
			frameCount = Math.Max(1, Frames.Count);
			state = RecorderState.PreProcessing;
		}

		void Update()
		{
			if (state == RecorderState.Recording)
			{
				KeepFrame();
			}
			else if (state == RecorderState.PreProcessing)
			{
				// The frames' pixels would be read here; nothing is drawn, so every frame is grey.
				gif = new GifImage(m_Width, m_Height, new Rgba32(128, 128, 128));
				gif.Metadata.GetGifMetadata().RepeatCount = (ushort)m_Repeat;
				gif.Frames.RootFrame.Metadata.GetGifMetadata().FrameDelay = FrameDelayCentiseconds();
				encodedFrames = 1;
				state = RecorderState.Paused;
			}
			else if (gif != null)
			{
				EncodeSomeFrames();
			}
		}

		void KeepFrame()
		{
			m_Time += Time.unscaledDeltaTime;
			if (m_Time < FrameDelay)
			{
				return;
			}
			m_Time -= FrameDelay;
			RenderTexture rt;
			if (Frames.Count >= m_FramePerSecond * m_BufferSize)
			{
				// The oldest frame is reused for the newest.
				rt = Frames[0];
				Frames.RemoveAt(0);
			}
			else
			{
				rt = new RenderTexture(m_Width, m_Height, 0);
			}
			Frames.Add(rt);
		}

		void EncodeSomeFrames()
		{
			for (int i = 0; i < FramesEncodedPerUpdate && encodedFrames < frameCount; i++)
			{
				ImageFrame<Rgba32> frame = gif.Frames.CreateFrame(new Rgba32(128, 128, 128));
				frame.Metadata.GetGifMetadata().FrameDelay = FrameDelayCentiseconds();
				encodedFrames++;
			}
			if (encodedFrames < frameCount)
			{
				if (OnFileSaveProgress != null)
				{
					OnFileSaveProgress(workerId, (float)encodedFrames / frameCount);
				}
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(savePath));
			gif.SaveAsGif(savePath);
			gif.Dispose();
			gif = null;
			Debug.Log("Moments: saved " + frameCount + " frames to " + savePath);
			if (OnFileSaveProgress != null)
			{
				OnFileSaveProgress(workerId, 1f);
			}
			if (OnFileSaved != null)
			{
				OnFileSaved(workerId, savePath);
			}
		}

		int FrameDelayCentiseconds()
		{
			return Mathf.RoundToInt(100f / m_FramePerSecond);
		}
	}
}
