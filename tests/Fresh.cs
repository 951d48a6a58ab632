// A fresh start for each test: its own data and working folder, a clean engine, tests run one at a time.
using System;
using System.IO;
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
		return path;
	}
}
