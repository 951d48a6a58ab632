// Small helpers for building the scenes in code, as the engine would load them from files.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Kit
{
	/// <summary>
	/// Creates a plain object. A null parent is skipped, so the object stays at the root. With a
	/// parent, SetParent(parent, false) keeps the new object's local transform as it is. The active
	/// flag is applied last, so passing false leaves the object parented but switched off.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Sets the position after parenting, so it is local to the parent. For example, a head at (0,
	/// 1.2, 0) sits 1.2 above its pivot. Objects made by this overload are active.
	/// </summary>
	public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A UI object: it has a RectTransform.</summary>
	public static GameObject Ui(string name, Transform parent, bool active = true)
	{
		// Unlike Obj, the parent goes to SetParent without a null check. LoadingScene passes null
		// here for its root.
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// An extension method, so builders can chain, as in Kit.Ui(...).Add&lt;Text&gt;().
	/// </summary>
	public static T Add<T>(this GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static Text Label(string name, Transform parent, string text = "", bool active = true)
	{
		Text t = Ui(name, parent, active).Add<Text>();
		t.text = text;
		return t;
	}

	/// <summary>A label with the game's AdvText on it.</summary>
	public static AdvText AdvLabel(string name, Transform parent, string text = "", bool active = true)
	{
		// The AdvText sits on the same object as the Text. Only the AdvText is returned; callers
		// reach the Text through its gameObject.
		Text t = Label(name, parent, text, active);
		return t.gameObject.Add<AdvText>();
	}

	public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
	{
		// The Image is added before the Button, so the button has a graphic. A null onClick adds
		// no listener; PrefabButton relies on that and wires its own persistent listener instead.
		GameObject go = Ui(name, parent, active);
		go.Add<Image>();
		Button b = go.Add<Button>();
		if (onClick != null)
		{
			b.onClick.AddListener(onClick);
		}
		return b;
	}

	public static Toggle Toggle(string name, Transform parent, UnityAction<bool> onChange, bool active = true)
	{
		GameObject go = Ui(name, parent, active);
		Toggle t = go.Add<Toggle>();
		if (onChange != null)
		{
			t.onValueChanged.AddListener(onChange);
		}
		return t;
	}

	public static Image Image(string name, Transform parent, bool active = true)
	{
		return Ui(name, parent, active).Add<Image>();
	}

	/// <summary>Legacy animation clips, each "name:length".</summary>
	public static Animation Clips(GameObject go, params string[] clips)
	{
		// An existing Animation component is reused, so a second call adds to the same component.
		// Each clip is registered under the text before the colon: "Wave:1.5" is stored as "Wave".
		Animation anim = go.GetComponent<Animation>() ?? go.Add<Animation>();
		foreach (string c in clips)
		{
			anim.AddClip(Clip(c), c.Split(':')[0]);
		}
		return anim;
	}

	/// <summary>A clip "name:length" with events: function name, argument, time.</summary>
	public static AnimationClip Clip(string spec, params AnimationEvent[] events)
	{
		string[] parts = spec.Split(':');
		AnimationClip clip = new AnimationClip();
		clip.name = parts[0];
		// A spec with no colon gets a length of 1 second. The invariant culture makes "0.7" parse
		// the same whatever the machine's locale.
		clip.length = parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;
		foreach (AnimationEvent e in events)
		{
			clip.AddEvent(e);
		}
		return clip;
	}

	public static AnimationEvent Event(string function, float time, int intParameter = 0)
	{
		return new AnimationEvent { functionName = function, time = time, intParameter = intParameter };
	}

	/// <summary>Animator states, each "name:length".</summary>
	public static Animator States(GameObject go, params string[] states)
	{
		// Works like Clips but for Animator states, with the same "name:length" rule and the same
		// 1-second default. With no specs, it only returns the reused or new Animator.
		Animator animator = go.GetComponent<Animator>() ?? go.Add<Animator>();
		foreach (string s in states)
		{
			string[] parts = s.Split(':');
			animator.AddState(parts[0], parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
		}
		return animator;
	}

	public static ParticleSystem Particles(string name, Transform parent, float lifetime = 1f, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		ParticleSystem ps = go.Add<ParticleSystem>();
		ParticleSystem.MainModule main = ps.main;
		main.startLifetime = lifetime;
		// Particle systems made here do not play on their own. KillEffect, WorldEffect and the
		// unlock effect switch this back on.
		main.playOnAwake = false;
		return ps;
	}
}
