/*
 * Deactivates its object once it is still moving but slower than threshold units per second.
 */
using UnityEngine;

[AddComponentMenu("Utilities/DisableTrailOnStop")]
public class DisableTrailOnStop : MonoBehaviour
{
	private void Update()
	{
		float distance = Vector3.Distance(this.lastPos, base.transform.position);
		this.lastPos = base.transform.position;
		// No movement at all does not count; at 60 fps, 0.002 units in a frame is 0.12 per second,
		// below the default 0.15.
		if (distance > 0f && Time.deltaTime > 0f && distance / Time.deltaTime < this.threshold)
		{
			base.gameObject.SetActive(false);
		}
	}

	public float threshold = 0.15f;

	/// <summary>
	/// The first frame measures from this stored value, not from the start position.
	/// </summary>
	public Vector3 lastPos;
}
