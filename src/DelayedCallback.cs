/*
 * A component whose Start does nothing.
 */
using UnityEngine;

[AddComponentMenu("Utilities/DelayedCallback")]
public class DelayedCallback : MonoBehaviour
{
	public void Start()
	{
	}
}
