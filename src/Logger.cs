/*
 * Sends log lines to Unity's console, a log.txt under persistentDataPath and, when a Logger exists
 * in the scene, its on-screen Text. Lines logged before that instance woke are kept in a static
 * buffer and shown in its Awake.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

internal class Logger : MonoBehaviour
{
	private void Awake()
	{
		// The newest Logger replaces any earlier one as the target of Log.
		Logger.main = this;
		this.text.text = Logger.logText;
	}

	public void LogText(string str)
	{
		this.text.text += "\n" + str;
	}

	public static void Log(string str)
	{
		if (Logger.path == null)
		{
			// The first call of a session overwrites the file with "Init", so each session starts
			// a new log.
			Logger.path = Path.Combine(Application.persistentDataPath, "log.txt");
			File.WriteAllText(Logger.path, "Init\n");
		}
		Logger.logText = Logger.logText + "\n" + str;
		File.AppendAllText(Logger.path, str + "\n");
		MonoBehaviour.print(str);
		if (Logger.main != null)
		{
			Logger.main.LogText(str);
		}
	}

	private static Logger main;

	public Text text;

	private static string logText = string.Empty;

	private static string path;
}
