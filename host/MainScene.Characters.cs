// The characters part of the game scene: character and hat prefabs, character selection, the
// goodie bag, and the continue and game-over screens.
using UnityEngine;

public static partial class MainScene
{
	static void BuildCharacters(UIManager ui)
	{
	}
}
