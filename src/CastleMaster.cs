using UnityEngine;

/// <summary>
/// Holds the castle themes as children, one named after each character.
/// </summary>
public class CastleMaster : MonoBehaviour
{
	/// <summary>
	/// Shows the theme named after characterPrefab and hides the others; the first theme when
	/// none matches.
	/// </summary>
	public void InitTheme(GameObject characterPrefab)
	{
		Transform theme = transform.Find(characterPrefab.name);
		if (theme == null && transform.childCount > 0)
		{
			theme = transform.GetChild(0);
		}
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(child == theme);
		}
	}
}
