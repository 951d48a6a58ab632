// A fresh start for each test: its own data and working folder, a clean engine, the game's static
// state as at launch, tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Fresh
{
	/// <summary>A new empty data folder (and working folder), and an engine with nothing in it.</summary>
	public static string Folder()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
		Environment.CurrentDirectory = path;
		Engine.Reset();
		Engine.ThrowScriptErrors = true;
		// A new process would start the game's classes afresh; this does the same in this one.
		string[] engine = { "UnityEngine", "UnityEngine.UI", "UnityEngine.Events", "UnityEngine.EventSystems", "UnityEngine.SceneManagement" };
		foreach (Type type in typeof(UIManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()))
		{
			if (type.IsGenericTypeDefinition || type.Assembly == typeof(Engine).Assembly && engine.Contains(type.Namespace))
			{
				continue;
			}
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
				{
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
			if (type.TypeInitializer != null)
			{
				// Invoking a type initializer through reflection does nothing on this runtime; a call
				// from a dynamic method runs it again.
				System.Reflection.Emit.DynamicMethod rerun = new System.Reflection.Emit.DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
				System.Reflection.Emit.ILGenerator il = rerun.GetILGenerator();
				il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
				il.Emit(System.Reflection.Emit.OpCodes.Ret);
				((Action)rerun.CreateDelegate(typeof(Action)))();
			}
		}
		return path;
	}

	/// <summary>Launches the game on a fresh folder with the given saved values, and runs it past loading.</summary>
	public static Commands Launch(params (string key, object value)[] saved)
	{
		Folder();
		foreach ((string key, object value) in saved)
		{
			if (value is string s)
			{
				PlayerPrefs.SetString(key, s);
			}
			else
			{
				PlayerPrefs.SetInt(key, (int)value);
			}
		}
		Commands game = Commands.Launch();
		game.Run("wait 3");
		return game;
	}

	public static string Text(string name)
	{
		return Commands.Find<UnityEngine.UI.Text>(name).text;
	}

	public static bool Shows(string name)
	{
		return Commands.Find<Transform>(name) != null;
	}
}
