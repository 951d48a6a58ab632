/*
 * Deactivates its game object as soon as it starts in play mode.
 */
using UnityEngine;

[AddComponentMenu("Utilities/EditorOnly")]
public class EditorOnly : MonoBehaviour
{
	private void Start()
	{
		base.gameObject.SetActive(false);
	}
}
