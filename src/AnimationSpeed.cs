/*
 * Sets the playback speed of the object's default animation clip once, at Start.
 */
using UnityEngine;

[AddComponentMenu("Utilities/AnimationSpeed")]
public class AnimationSpeed : MonoBehaviour
{
	private void Start()
	{
		// A zero or negative speed leaves the clip at its own speed; 2 would play it twice as
		// fast.
		if (this.animationSpeed > 0f && base.GetComponent<Animation>())
		{
			Animation anim = base.GetComponent<Animation>();
			anim[anim.clip.name].speed = this.animationSpeed;
		}
	}

	public float animationSpeed = 1f;
}
