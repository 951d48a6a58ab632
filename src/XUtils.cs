using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Small helpers used across the game: translation, UI hit test, layers.
/// </summary>
public static class XUtils
{
	/// <summary>
	/// The term "GameText/" + s in the current language, or s itself when there is no such term.
	/// Serves both XUtils.Translate(s) and s.Translate().
	/// </summary>
	public static string Translate(this string s)
	{
		string t = I2.Loc.ScriptLocalization.Get("GameText/" + s);
		return string.IsNullOrEmpty(t) ? s : t;
	}

	/// <summary>
	/// True when the mouse or a touch is over a UI element.
	/// </summary>
	public static bool IsUISelected()
	{
		EventSystem es = EventSystem.current;
		if (es == null)
		{
			return false;
		}
		if (es.IsPointerOverGameObject())
		{
			return true;
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (es.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Puts t's object and everything under it on layer.
	/// </summary>
	public static void SetLayer(this Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t)
		{
			child.SetLayer(layer);
		}
	}
}
