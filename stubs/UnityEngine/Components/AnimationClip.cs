// Stand-in for the Unity engine's AnimationClip: a named clip with a length and events; no curves.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		List<AnimationEvent> eventList = new List<AnimationEvent>();

		// Set by the host (in the engine the length comes from the clip's curves).
		public float length { get; set; }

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
