// Stand-in for the Unity engine's AnimationClip: a named clip with a length, a wrap mode and events; no curves.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public sealed class AnimationClip : Object
	{
		List<AnimationEvent> eventList = new List<AnimationEvent>();

		// Set by the host (in the engine the length comes from the clip's curves).
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }

		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
			set { eventList = new List<AnimationEvent>(value); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			eventList.Add(evt);
		}
	}
}
