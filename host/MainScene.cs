// The game scene, built in code as the engine would load it.
using UnityEngine;

public static partial class MainScene
{
	public static void Build()
	{
	}
}
