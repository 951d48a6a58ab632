// Stand-in for the Unity engine's UnityEngine.SceneManagement: scenes are built in code by the
// builders the host registers; LoadScene replaces every loaded scene (DontDestroyOnLoad objects
// stay), LoadSceneAsync adds one once its activation is allowed.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Additive = 1
	}

	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static List<string> loaded = new List<string>();
		static List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();
		static string singleLoad;

		public static event UnityAction<Scene> sceneUnloaded;

		/// <summary>Host: the code that builds the named scene.</summary>
		public static void Register(string name, Action build)
		{
			builders[name] = build;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string name)
		{
			singleLoad = name;
		}

		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			pending.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		/// <summary>Builds a scene now, on top of what is loaded; its objects wake together.</summary>
		public static void Build(string name)
		{
			loaded.Add(name);
			using (Engine.Building())
			{
				builders[name]();
			}
		}

		internal static void EndOfFrame()
		{
			foreach (KeyValuePair<string, AsyncOperation> p in pending.ToArray())
			{
				if (p.Value.progress < 0.9f)
				{
					p.Value.progress = 0.9f;
				}
				else if (p.Value.allowSceneActivation)
				{
					pending.Remove(p);
					Build(p.Key);
					p.Value.progress = 1f;
					p.Value.isDone = true;
				}
			}
			if (singleLoad != null)
			{
				string name = singleLoad;
				singleLoad = null;
				foreach (GameObject go in Engine.Objects.ToArray())
				{
					if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad)
					{
						Engine.DestroyNow(go);
					}
				}
				foreach (string old in loaded.ToArray())
				{
					loaded.Remove(old);
					if (sceneUnloaded != null)
					{
						sceneUnloaded(new Scene { name = old });
					}
				}
				Build(name);
			}
		}

		internal static void Reset()
		{
			loaded.Clear();
			pending.Clear();
			singleLoad = null;
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation
	{
		public float progress;
		public bool isDone;
		public bool allowSceneActivation = true;
	}
}
