using UnityEngine;

/// <summary>
/// On the main camera: eases the camera to its target's position plus offset, at speed.
/// </summary>
public class CinematicCamera : MonoBehaviour
{
	/// <summary>What the camera follows (the object carrying TranslationTargetSimple).</summary>
	public Transform target;
	public float speed = 2f;
	/// <summary>Where the camera sits from its target.</summary>
	public Vector3 offset = new Vector3(0f, 1.5f, -8f);

	void LateUpdate()
	{
		if (target != null)
		{
			transform.position = Vector3.Lerp(transform.position, target.position + offset, Mathf.Clamp01(Time.deltaTime * speed));
		}
	}
}
