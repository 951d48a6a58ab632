// Stand-in for the Unity engine's AnimationEvent: a function called on the animated object when a clip passes its time.
using System;
using System.Reflection;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
		public int intParameter;

		// Fires the events whose time lies in [from, to), or [from, to] when includeEnd, on go's scripts
		// through SendMessage, with the parameter the receiving method takes (as the engine does).
		internal static void Fire(GameObject go, AnimationEvent[] events, float from, float to, bool includeEnd)
		{
			foreach (AnimationEvent e in events)
			{
				if (e.time >= from && (e.time < to || includeEnd && e.time <= to) && go != null)
				{
					go.SendMessage(e.functionName, e.ArgumentFor(go), SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		object ArgumentFor(GameObject go)
		{
			foreach (Component c in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Engine.FindMethod(c.GetType(), functionName);
				if (m == null || m.GetParameters().Length != 1)
				{
					continue;
				}
				Type t = m.GetParameters()[0].ParameterType;
				if (t == typeof(int))
				{
					return intParameter;
				}
				if (t == typeof(AnimationEvent))
				{
					return this;
				}
			}
			return null;
		}
	}
}
