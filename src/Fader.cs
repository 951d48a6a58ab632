/*
 * Shrinks the far clip plane of the object's Projector over time, so the projection draws less and
 * less until it stops at a 0.1 floor.
 */
using UnityEngine;

[AddComponentMenu("Utilities/Fader")]
public class Fader : MonoBehaviour
{
	private void Start()
	{
		this.proj = base.GetComponent<Projector>();
		this.farClip = this.proj.farClipPlane;
	}

	private void Update()
	{
		if (this.farClip > 0.1f)
		{
			// At the default 0.1 per second, a far plane of 10 takes 99 seconds to reach 0.1.
			this.farClip -= this.fadeSpeed * Time.deltaTime;
			if (this.farClip < 0.1f)
			{
				this.farClip = 0.1f;
			}
			this.proj.farClipPlane = this.farClip;
		}
	}

	public float fadeSpeed = 0.1f;

	private Projector proj;

	private float farClip = 10f;
}
