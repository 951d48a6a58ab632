/*
 * Makes the object follow a target at the offset they had at Awake, with a separate follow
 * strength for each axis.
 */
using UnityEngine;

[AddComponentMenu("Utilities/LockToTransform (Utilities)")]
public class LockToTransform : MonoBehaviour
{
	private void Awake()
	{
		// Captured before the optional deactivation, so the offset reflects the positions at load.
		this.offset = base.transform.position - this.target.position;
		if (this.deactivateOnAwake)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void LateUpdate()
	{
		// Mathf.Lerp clamps each lockAxis component to 0..1: 1 snaps that axis to the target, 0
		// leaves it free, and 0.5 covers half the gap each frame.
		base.transform.position = new Vector3(Mathf.Lerp(base.transform.position.x, this.target.position.x + this.offset.x, this.lockAxis.x), Mathf.Lerp(base.transform.position.y, this.target.position.y + this.offset.y, this.lockAxis.y), Mathf.Lerp(base.transform.position.z, this.target.position.z + this.offset.z, this.lockAxis.z));
	}

	public bool deactivateOnAwake;

	public Transform target;

	public Vector3 lockAxis;

	private Vector3 offset;
}
