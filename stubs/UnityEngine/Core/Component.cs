// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the GetComponent family,
// enabled, Invoke and coroutines (null, WaitForSeconds, WaitForEndOfFrame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		internal override string GetName()
		{
			return owner != null ? owner.name : "";
		}

		internal override void SetName(string value)
		{
			owner.name = value;
		}

		/// <summary>Engine-side per-frame work of a stand-in component, after every LateUpdate.</summary>
		internal virtual void EngineUpdate()
		{
		}

		/// <summary>Called on a clone after Instantiate copied its fields.</summary>
		internal virtual void EngineCloned()
		{
		}

		/// <summary>
		/// Any string is simply compared with the owner's tag here; Unity reports an error for a
		/// tag that is not defined in the project.
		/// </summary>
		public bool CompareTag(string t)
		{
			return owner.tag == t;
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value != isEnabled)
				{
					isEnabled = value;
					Engine.EnabledChanged(this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && owner != null && owner.IsLive; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal List<Routine> routines = new List<Routine>();
		[NonSerialized] internal List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

		internal override void EngineCloned()
		{
			routines = new List<Routine>();
			invokes = new List<KeyValuePair<float, string>>();
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { owner = this, body = routine, handle = new Coroutine() };
			if (!gameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				r.handle.done = true;
				return r.handle;
			}
			routines.Add(r);
			r.Step();
			return r.handle;
		}

		public void StopAllCoroutines()
		{
			foreach (Routine r in routines)
			{
				r.handle.done = true;
			}
			routines.Clear();
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running coroutine: what it waits for, and when it goes on.</summary>
	internal class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal Coroutine handle;
		internal float resumeAt = -1f;
		internal bool endOfFrame;
		internal Coroutine waitFor;
		internal int steppedFrame;

		internal bool Ready(bool atEndOfFrame)
		{
			if (endOfFrame != atEndOfFrame || !atEndOfFrame && steppedFrame == Time.frameCount)
			{
				return false;
			}
			if (waitFor != null && !waitFor.done)
			{
				return false;
			}
			return resumeAt < 0f || Time.time >= resumeAt;
		}

		internal void Step()
		{
			steppedFrame = Time.frameCount;
			resumeAt = -1f;
			endOfFrame = false;
			waitFor = null;
			if (!body.MoveNext())
			{
				handle.done = true;
				owner.routines.Remove(this);
				return;
			}
			object current = body.Current;
			// Any other yielded value, null included, resumes the routine on the next frame; in
			// Unity an AsyncOperation or WaitForFixedUpdate waits for its own condition instead.
			if (current is WaitForSeconds w)
			{
				resumeAt = Time.time + w.seconds;
			}
			else if (current is WaitForEndOfFrame)
			{
				endOfFrame = true;
			}
			else if (current is Coroutine c)
			{
				waitFor = c;
			}
			else if (current is IEnumerator nested)
			{
				waitFor = owner.StartCoroutine(nested);
			}
		}
	}
}
