// Stand-in for the Unity engine's Animator: states the host adds, each with a length and events; the
// current state plays for its length (times speed, scaled or unscaled time by updateMode) and holds there.
// Bool parameters show the objects the host binds to them (ShowWhile; "!name" hides them), and played states theirs (ShowIn).
// A MonoBehaviour here (a Behaviour in the engine) so that it hears OnEnable (back to the default state) and
// OnDisable (parameters reset).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		UnscaledTime = 2
	}

	public struct AnimatorStateInfo
	{
		internal string name;

		public float length { get; internal set; }

		public float normalizedTime { get; internal set; }

		public bool IsName(string name)
		{
			return this.name == name;
		}
	}

	public sealed class Animator : MonoBehaviour
	{
		public float speed = 1f;
		public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
		List<State> states = new List<State>();
		List<string> trueBools = new List<string>();
		int current = -1;
		float time;
		bool done;

		sealed class State
		{
			public string name;
			public float length;
			public AnimationEvent[] events;
		}

		// The host gives the states; the first one added is the default state, played on enable.
		public void AddState(string name, float length, params AnimationEvent[] events)
		{
			states.Add(new State { name = name, length = length, events = events });
			if (current < 0 && isActiveAndEnabled)
			{
				current = 0;
				time = 0f;
				done = false;
			}
		}

		// Playing the state already playing goes on; another state starts from its beginning.
		// Like the engine, an Animator on an inactive object does nothing.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Animator is not playing an AnimatorController");
				return;
			}
			int index = states.FindIndex(s => s.name == stateName);
			if (index < 0)
			{
				Debug.LogWarning("Animator.GotoState: State could not be found (" + stateName + ")");
				return;
			}
			if (index != current || !float.IsNegativeInfinity(normalizedTime))
			{
				current = index;
				time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * states[index].length;
				done = false;
			}
			foreach (KeyValuePair<string, GameObject> shown in shownIn)
			{
				shown.Value.SetActive(shownIn.Exists(s => s.Value == shown.Value && s.Key == stateName));
			}
		}

		List<KeyValuePair<string, GameObject>> shownIn = new List<KeyValuePair<string, GameObject>>();

		// The host's stand-in for a state's clip showing an object: target shows while that state is the last played.
		public void ShowIn(string state, GameObject target)
		{
			shownIn.Add(new KeyValuePair<string, GameObject>(state, target));
		}

		List<KeyValuePair<string, GameObject>> shownWhile = new List<KeyValuePair<string, GameObject>>();

		// The host's stand-in for the controller's transitions on a bool: target shows while it is true.
		public void ShowWhile(string parameter, GameObject target)
		{
			shownWhile.Add(new KeyValuePair<string, GameObject>(parameter, target));
		}

		public void SetBool(string name, bool value)
		{
			trueBools.Remove(name);
			if (value)
			{
				trueBools.Add(name);
			}
			foreach (KeyValuePair<string, GameObject> shown in shownWhile)
			{
				if (shown.Key.TrimStart('!') == name && shown.Value != null)
				{
					shown.Value.SetActive(value != shown.Key.StartsWith("!"));
				}
			}
		}

		public bool GetBool(string name)
		{
			return trueBools.Contains(name);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (current < 0)
			{
				return new AnimatorStateInfo();
			}
			State s = states[current];
			return new AnimatorStateInfo { name = s.name, length = s.length, normalizedTime = s.length > 0f ? time / s.length : 1f };
		}

		void OnEnable()
		{
			current = states.Count > 0 ? 0 : -1;
			time = 0f;
			done = false;
		}

		void OnDisable()
		{
			trueBools.Clear();
		}

		internal override void EngineUpdate()
		{
			if (current < 0 || done)
			{
				return;
			}
			State s = states[current];
			float from = time;
			float to = from + speed * (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
			done = to >= s.length;
			time = done ? s.length : to;
			AnimationEvent.Fire(gameObject, s.events, from, time, done);
		}
	}
}
