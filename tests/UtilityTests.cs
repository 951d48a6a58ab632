using System.IO;
using UnityEngine;
using Xunit;

public class UtilityTests
{
	[Fact]
	public void E1_ConfigReadsTypedValuesAddsMissingKeysAndRewritesKnownKeysInPlace()
	{
		string folder = Fresh.Folder();
		File.WriteAllText("config.txt", "# tuning\nspeed=2.5\nlives=3\non=true\npos=(1, 2, 3)\ntint=#FF8000\narea=(x:1, y:2, width:3, height:4)\nnames=a,b\nhotkeyReloadConfig=F5\n");
		Config.LoadConfig(true);

		Assert.Equal(2.5f, Config.GetConfigValue("speed").AsFloat());
		Assert.Equal(3, Config.GetConfigValue("lives").AsInt());
		Assert.True(Config.GetConfigValue("on").AsBool());
		Assert.Equal(new Vector3(1, 2, 3), Config.GetConfigValue("pos").AsVector3());
		Assert.Equal(1f, Config.GetConfigValue("tint").AsColor().r);
		Assert.Equal(0f, Config.GetConfigValue("tint").AsColor().b);
		Assert.Equal(new Rect(1, 2, 3, 4), Config.GetConfigValue("area").AsRect());
		Assert.Equal(new[] { "a", "b" }, Config.GetConfigValue("names").AsList());
		Assert.Equal("7", Config.GetConfigValue("missing", 7).AsString());

		// The reload key comes from the file; pressing it reloads.
		File.WriteAllText("config.txt", "# tuning\nspeed=4\nhotkeyReloadConfig=F5\n");
		Input.PressKey(KeyCode.F5);
		Engine.Frame();
		Assert.True(Config.Update());
		Assert.Equal(4f, Config.GetConfigValue("speed").AsFloat());

		Config.GetConfigValue("speed").value = "9";
		Config.SaveConfig();
		Assert.Equal(new[] { "# tuning", "speed=9", "hotkeyReloadConfig=F5" }, File.ReadAllText(Path.Combine(folder, "config.txt")).Split("\r\n", System.StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void E2_PoolReusesInactiveObjectsGrowsWhenAllAreInUseAndClearsWithTheScene()
	{
		Fresh.Folder();
		UnityEngine.SceneManagement.SceneManager.Register("Empty", () => { });
		UnityEngine.SceneManagement.SceneManager.Build("Empty");
		GameObject prefab;
		using (Engine.MakingPrefabs())
		{
			prefab = new GameObject("Kid");
		}
		GameObjectPool.InitPool(prefab, 2);
		GameObject a = GameObjectPool.Instantiate(prefab);
		GameObject b = GameObjectPool.Instantiate(prefab);
		Assert.NotSame(a, b);
		GameObject c = GameObjectPool.Instantiate(prefab);
		Assert.NotSame(c, a);
		Assert.NotSame(c, b);

		b.SetActive(false);
		Assert.Same(b, GameObjectPool.Instantiate(prefab));

		GameObjectPool.InitPool(prefab, 1, true);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
		Engine.Frame();
		Engine.Frame();
		Assert.True(a == null);
	}
}
