// Stand-in for the Unity engine's player loop: it runs the scripts' lifecycle (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy), Invoke timers and coroutines, destroys objects
// at the end of the frame and loads scenes. The host and the tests drive it with Frame().
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances unscaled time by exactly this step, unlike Unity, whose deltaTime
		/// is the measured length of the frame.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		internal static List<GameObject> Objects = new List<GameObject>();
		internal static int building;
		internal static int makingPrefabs;
		static List<KeyValuePair<float, Object>> pendingDestroy = new List<KeyValuePair<float, Object>>();

		/// <summary>Objects made inside this scope are prefabs: templates whose scripts never run.</summary>
		public static IDisposable MakingPrefabs()
		{
			makingPrefabs++;
			return new Scope(() => makingPrefabs--);
		}

		/// <summary>Objects made inside this scope wake (Awake, OnEnable) together when it ends, as a loaded scene does.</summary>
		public static IDisposable Building()
		{
			HashSet<GameObject> before = new HashSet<GameObject>(Objects);
			building++;
			return new Scope(() =>
			{
				building--;
				foreach (GameObject go in Objects.ToArray())
				{
					if (before.Contains(go))
					{
						continue;
					}
					if (go.transform.parentTransform == null)
					{
						Activate(go);
					}
				}
			});
		}

		class Scope : IDisposable
		{
			Action end;

			public Scope(Action end)
			{
				this.end = end;
			}

			public void Dispose()
			{
				end();
			}
		}

		/// <summary>Destroys every object and resets the clock, input and scenes (for a fresh start).</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				DestroyNow(go);
			}
			Objects.Clear();
			pendingDestroy.Clear();
			Time.Reset();
			Input.Reset();
			EventSystems.EventSystem.PointerOverUI = false;
			Debug.Lines.Clear();
			SceneManagement.SceneManager.Reset();
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i++)
			{
				Frame();
			}
		}

		/// <summary>One frame: Start, Update, coroutines and Invoke, LateUpdate, the stand-ins' own work, end of frame.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour b in live)
			{
				if (!b.started && b.enabled && b.gameObject.IsLive && !b.destroyed)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (b.started && b.enabled && b.gameObject.IsLive && !b.destroyed)
				{
					Call(b, "Update");
				}
			}
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				RunTimers(b, false);
			}
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				if (b.started && b.enabled && b.gameObject.IsLive && !b.destroyed)
				{
					Call(b, "LateUpdate");
				}
			}
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.IsLive)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (!c.destroyed && (!(c is Behaviour be) || be.enabled))
						{
							c.EngineUpdate();
						}
					}
				}
			}
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				RunTimers(b, true);
			}
			foreach (KeyValuePair<float, Object> d in pendingDestroy.ToArray())
			{
				if (d.Key <= Time.time)
				{
					pendingDestroy.Remove(d);
					DestroyNow(d.Value);
				}
			}
			Input.EndFrame();
			SceneManagement.SceneManager.EndOfFrame();
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
			{
				if (!go.destroyed)
				{
					foreach (Component c in go.components)
					{
						if (c is MonoBehaviour b && b.awoken && !b.destroyed)
						{
							list.Add(b);
						}
					}
				}
			}
			return list;
		}

		static void RunTimers(MonoBehaviour b, bool atEndOfFrame)
		{
			if (!atEndOfFrame)
			{
				foreach (KeyValuePair<float, string> inv in b.invokes.ToArray())
				{
					if (inv.Key <= Time.time && b.invokes.Remove(inv) && !b.destroyed)
					{
						Call(b, inv.Value);
					}
				}
			}
			foreach (Routine r in b.routines.ToArray())
			{
				if (!b.destroyed && b.gameObject.IsLive && b.routines.Contains(r) && r.Ready(atEndOfFrame))
				{
					r.Step();
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name)
					{
						return m;
					}
				}
			}
			return null;
		}

		/// <summary>Calls a lifecycle or Invoke method by name; a coroutine method is started as one.</summary>
		internal static void Call(Component c, string method)
		{
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null || m.GetParameters().Length > 0)
			{
				return;
			}
			object result = Invoke(c, m, new object[0]);
			if (result is System.Collections.IEnumerator e && c is MonoBehaviour mb)
			{
				mb.StartCoroutine(e);
			}
		}

		internal static bool CallMessage(Component c, string method, object value)
		{
			bool found = false;
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != method)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
					{
						Invoke(c, m, new object[0]);
						return true;
					}
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					{
						object result = Invoke(c, m, new[] { value });
						if (result is System.Collections.IEnumerator e && c is MonoBehaviour mb)
						{
							mb.StartCoroutine(e);
						}
						return true;
					}
					found = true;
				}
				if (found)
				{
					break;
				}
			}
			return false;
		}

		static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				Debug.LogError(inner.GetType().Name + ": " + inner.Message + " (" + c.GetType().Name + "." + m.Name + ")\n" + inner.StackTrace);
				if (ThrowScriptErrors)
				{
					throw new Exception(c.GetType().Name + "." + m.Name + " threw", inner);
				}
				return null;
			}
		}

		/// <summary>When set (the tests set it), an exception in a script stops the frame instead of only being logged.</summary>
		public static bool ThrowScriptErrors;

		internal static void ComponentAdded(Component c)
		{
			if (building == 0 && c.gameObject.IsLive)
			{
				Wake(c);
			}
		}

		static void Wake(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.enabled && b.gameObject.IsLive && !b.destroyed)
				{
					Call(b, "OnEnable");
				}
			}
		}

		/// <summary>Wakes or re-enables every script under go that has become live.</summary>
		internal static void Activate(GameObject go)
		{
			if (building > 0 || !go.IsLive)
			{
				return;
			}
			ActivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			if (!go.activeSelf || go.destroyed)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b))
				{
					continue;
				}
				if (!b.awoken)
				{
					Wake(b);
				}
				else if (b.enabled && !b.destroyed)
				{
					Call(b, "OnEnable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				ActivateTree(child.gameObject);
			}
		}

		/// <summary>OnDisable for every enabled script under go, and its coroutines stop.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && b.awoken && b.enabled && !b.destroyed)
				{
					b.StopAllCoroutines();
					Call(b, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Deactivate(child.gameObject);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.awoken && b.gameObject.IsLive)
			{
				Call(b, b.enabled ? "OnEnable" : "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			pendingDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				if (go.IsLive)
				{
					Deactivate(go);
				}
				DestroyTree(go);
				if (go.transform.parentTransform != null)
				{
					go.transform.parentTransform.children.Remove(go.transform);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b && b.awoken && b.enabled && b.gameObject.IsLive)
				{
					Call(b, "OnDisable");
				}
				c.destroyed = true;
				if (c is MonoBehaviour mb && mb.awoken)
				{
					Call(mb, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
			}
			else
			{
				// A Transform lands here and is only marked destroyed; Unity instead refuses to
				// destroy a Transform and logs an error.
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && b.awoken && !b.destroyed)
				{
					Call(b, "OnDestroy");
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			Objects.Remove(go);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Plain fields here, so any code can write them; in Unity time, deltaTime, unscaledTime,
		/// unscaledDeltaTime and frameCount are read-only.
		/// </summary>
		public static float time;
		public static float deltaTime;
		public static float unscaledTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1f;
		/// <summary>
		/// Only stored: Frame calls no FixedUpdate, unlike Unity, which runs FixedUpdate at this
		/// interval.
		/// </summary>
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Engine.FrameTime;
			unscaledTime += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
