/*
 * Unparents its object each frame while keeping its world position.
 */
using UnityEngine;

[AddComponentMenu("Utilities/DetachTransform (Utilities)")]
internal class DetachTransform : MonoBehaviour
{
	private void Update()
	{
		if (base.transform.parent != null)
		{
			base.transform.SetParent(null, true);
		}
	}
}
