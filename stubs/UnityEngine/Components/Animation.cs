// Stand-in for the Unity engine's Animation component (legacy animation): clips the host adds play for
// their length (times speed, in scaled time) and stop; queued clips follow; events go out by SendMessage.
// A MonoBehaviour here (a Behaviour in the engine) so that it hears OnEnable and plays its default clip.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public sealed class Animation : MonoBehaviour, IEnumerable
	{
		public bool playAutomatically = true;
		AnimationClip defaultClip;
		List<AnimationState> states = new List<AnimationState>();
		List<string> queue = new List<string>();

		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && this[value.name] == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.enabled); }
		}

		// The host gives the clips (in the engine they come with the component).
		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			return defaultClip != null && Play(defaultClip.name);
		}

		// A clip that is already playing goes on; a stopped one starts from its current time.
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in states)
			{
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer))
				{
					o.enabled = false;
					o.time = 0f;
				}
			}
			s.enabled = true;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			Play(animation, mode);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				return null;
			}
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				s.time = 0f;
				Play(animation, mode);
			}
			else
			{
				this.queue.Add(animation);
			}
			return s;
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			return PlayQueued(animation, queue, mode);
		}

		void OnEnable()
		{
			if (playAutomatically && defaultClip != null)
			{
				Play();
			}
		}

		internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled)
				{
					continue;
				}
				float from = s.time;
				float to = from + dt * s.speed;
				float length = s.length;
				AnimationEvent[] events = s.clip.events;
				if (to < length)
				{
					s.time = to;
					AnimationEvent.Fire(gameObject, events, from, to, false);
				}
				else
				{
					s.time = 0f;
					s.enabled = false;
					if (from < length || length == 0f)
					{
						AnimationEvent.Fire(gameObject, events, from, length, true);
					}
				}
			}
			if (queue.Count > 0 && !isPlaying)
			{
				string next = queue[0];
				queue.RemoveAt(0);
				this[next].time = 0f;
				Play(next);
			}
		}
	}
}
