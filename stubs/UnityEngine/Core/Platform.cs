// Stand-in for the Unity engine's platform classes: Input (set by the host each frame), Screen,
// Application, Debug, PlayerPrefs (a file under persistentDataPath), WWW.EscapeURL and the
// attributes that scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Input
	{
		static bool[] held = new bool[3];
		static bool[] wasHeld = new bool[3];
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

		public static Vector3 mousePosition;
		public static Vector2 mouseScrollDelta;
		public static Touch[] touches = new Touch[0];

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		/// <summary>Host: holds or releases a mouse button from the next frame on.</summary>
		public static void SetMouseButton(int button, bool down)
		{
			held[button] = down;
		}

		/// <summary>Host: presses a key for one frame.</summary>
		public static void PressKey(KeyCode key)
		{
			keysPressed.Add(key);
		}

		internal static void BeginFrame()
		{
			keysBefore = keys;
			keys = keysPressed;
			keysPressed = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			Array.Copy(held, wasHeld, held.Length);
		}

		internal static void Reset()
		{
			held = new bool[3];
			wasHeld = new bool[3];
			keys.Clear();
			keysBefore.Clear();
			keysPressed.Clear();
			mousePosition = Vector3.zero;
			mouseScrollDelta = Vector2.zero;
			touches = new Touch[0];
		}

		public static bool GetMouseButton(int button)
		{
			return held[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return held[button] && !wasHeld[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !held[button] && wasHeld[button];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key) && !keysBefore.Contains(key);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size that nothing here changes, unlike Unity, which reports the real window or
		/// screen size.
		/// </summary>
		public static int width = 800;
		public static int height = 600;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		/// <summary>The GAME_DATA_PATH environment variable, else a folder under the temporary folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Path.GetTempPath(), "game-data");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Prints the address; nothing is opened.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		/// <summary>Every line logged, for the host's on-screen log and the tests.</summary>
		public static List<string> Lines = new List<string>();

		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Lines.Add(line);
			Console.WriteLine(line);
		}

		public static void LogWarning(object message)
		{
			// The text gets a "Warning: " prefix and is logged as an ordinary line, unlike Unity,
			// which logs it unchanged at warning level; LogError does the same with "Error: ".
			Log("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
			// until Save or quit.
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public class WWW
	{
		/// <summary>As the engine escapes: UTF-8, a space becomes '+', other unsafe characters %XX.</summary>
		public static string EscapeURL(string s)
		{
			return System.Net.WebUtility.UrlEncode(s);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height = 8f)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// A single required type only, unlike Unity's RequireComponent, which also has
		/// constructors taking two or three types.
		/// </summary>
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
