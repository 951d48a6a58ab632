/*
 * Stops a ragdoll limb from stretching away from its parent by turning on joint projection and
 * forcing its local position back to the starting one each LateUpdate.
 */
using UnityEngine;

[AddComponentMenu("Utilities/LimbStretchHack")]
public class LimbStretchHack : MonoBehaviour
{
	public void Start()
	{
		this.startPosition = base.transform.localPosition;
		if (base.GetComponent<CharacterJoint>())
		{
			base.GetComponent<CharacterJoint>().enableProjection = true;
		}
	}

	public void LateUpdate()
	{
		base.transform.localPosition = this.startPosition;
	}

	private Vector3 startPosition;
}
