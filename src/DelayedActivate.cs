/*
 * Activates its own game object after a delay, scheduled through Invoke by method name.
 */
using UnityEngine;

[AddComponentMenu("Utilities/DelayedActivate")]
[ExecuteInEditMode]
public class DelayedActivate : MonoBehaviour
{
	/// <summary>
	/// delay is in seconds; Activate can also be called directly.
	/// </summary>
	public void StartActivation(float delay)
	{
		base.Invoke("Activate", delay);
	}

	public void Activate()
	{
		base.gameObject.SetActive(true);
	}
}
