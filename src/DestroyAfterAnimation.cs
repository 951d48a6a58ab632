using System;
using UnityEngine;

[AddComponentMenu("Utilities/DestroyAfterAnimation")]
[RequireComponent(typeof(Animation))]
public class DestroyAfterAnimation : MonoBehaviour
{
	/// <summary>
	/// Checks every frame, so the clip must already be playing once this anim is active.
	/// </summary>
	private void Update()
	{
		if (!base.GetComponent<Animation>().isPlaying)
		{
			if (this.disable)
			{
				Animation anim = base.GetComponent<Animation>();
				if (anim)
				{
					// Rewinds the clip so the object can be reused and replayed.
					anim[anim.clip.name].time = 0f;
				}
				base.gameObject.SetActive(false);
			}
			else
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public bool disable;
}
