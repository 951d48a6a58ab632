// The typed commands a player gives the game: wait, tap, drag, key, click, toggle, type, show, quit.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Commands
{
	/// <summary>Starts the game as the engine would: registers the scenes and builds the loading scene.</summary>
	public static Commands Launch()
	{
		Engine.Reset();
		SceneManager.Register("Loading", LoadingScene.Build);
		SceneManager.Register("Main", MainScene.Build);
		SceneManager.Build("Loading");
		return new Commands();
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>Runs one command line; false on quit.</summary>
	public bool Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		Console.WriteLine("> " + line.Trim());
		switch (words[0])
		{
			case "wait":
				Engine.Run(Number(words[1]));
				break;
			case "tap":
				Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
				Input.SetMouseButton(0, true);
				Engine.Frame();
				Input.SetMouseButton(0, false);
				Engine.Frame();
				break;
			case "drag":
				Drag(new Vector3(Number(words[1]), Number(words[2]), 0f), new Vector3(Number(words[3]), Number(words[4]), 0f), Number(words[5]));
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				Engine.Frame();
				break;
			case "click":
				Click(words[1]);
				break;
			case "toggle":
				Toggle toggle = Find<Toggle>(words[1]);
				if (toggle != null && toggle.IsInteractable())
				{
					toggle.isOn = words[2] == "on";
					Engine.Frame();
				}
				break;
			case "type":
				InputField field = Find<InputField>(words[1]);
				if (field != null)
				{
					field.text = string.Join(" ", words, 2, words.Length - 2);
					Engine.Frame();
				}
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
		return true;
	}

	static void Drag(Vector3 from, Vector3 to, float seconds)
	{
		int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime));
		Input.SetMouseButton(0, true);
		for (int i = 0; i <= frames; i++)
		{
			Input.mousePosition = Vector3.Lerp(from, to, (float)i / frames);
			Engine.Frame();
		}
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	/// <summary>Presses the active button of that name (or label), as a finger on the screen would.</summary>
	public static bool Click(string name)
	{
		Button button = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.GetComponentInChildren<Text>()?.text == name) ?? Find<Button>(name);
		if (button != null)
		{
			// The finger is down on the button for a frame; the button fires as it lifts. The host lays
			// out no buttons, so the finger is put in the screen's corner, off the game's tap areas.
			Input.mousePosition = Vector3.zero;
			Input.SetMouseButton(0, true);
			UnityEngine.EventSystems.EventSystem.PointerOverUI = true;
			Engine.Frame();
			Input.SetMouseButton(0, false);
			UnityEngine.EventSystems.EventSystem.PointerOverUI = false;
		}
		if (button == null || !button.Press())
		{
			Console.WriteLine("No button to press: " + name);
			return false;
		}
		Engine.Frame();
		return true;
	}

	/// <summary>The live (active) component of that type on an object of that name.</summary>
	public static T Find<T>(string name) where T : Component
	{
		foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
		{
			if (c.name == name)
			{
				return c;
			}
		}
		Console.WriteLine("Not on screen: " + name);
		return null;
	}

	/// <summary>Prints the active screens (children of each canvas) with their texts and buttons.</summary>
	public static void Show()
	{
		foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
		{
			foreach (Transform screen in canvas.transform)
			{
				if (!screen.gameObject.activeInHierarchy)
				{
					continue;
				}
				Console.WriteLine("[" + screen.name + "]");
				foreach (Text text in screen.GetComponentsInChildren<Text>())
				{
					if (!string.IsNullOrEmpty(text.text))
					{
						Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
					}
				}
				foreach (Button button in screen.GetComponentsInChildren<Button>())
				{
					Console.WriteLine("  button " + button.name + (button.interactable ? "" : " (greyed)"));
				}
				foreach (Toggle toggle in screen.GetComponentsInChildren<Toggle>())
				{
					Console.WriteLine("  toggle " + toggle.name + " " + (toggle.isOn ? "on" : "off"));
				}
			}
		}
	}
}
