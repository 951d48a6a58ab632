// Stand-in for the Unity engine's AudioSource and AudioClip: no sound; PlayOneShot records the clips played.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		AudioClip()
		{
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public bool isPlaying { get; private set; }

		// Every clip given to PlayOneShot, in order (for the host's log and the tests).
		public List<AudioClip> oneShots = new List<AudioClip>();

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			oneShots.Add(clip);
		}
	}
}
