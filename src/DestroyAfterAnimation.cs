using System;
using UnityEngine;

[AddComponentMenu("Utilities/DestroyAfterAnimation")]
[RequireComponent(typeof(Animation))]
public class DestroyAfterAnimation : MonoBehaviour
{
	/// <summary>
	/// Checks every frame, so the clip must already be playing once this component is active.
	/// </summary>
	private void Update()
	{
		if (!base.GetComponent<Animation>().isPlaying)
		{
			if (this.disable)
			{
				Animation component = base.GetComponent<Animation>();
				if (component)
				{
					// Rewinds the clip so the object can be reused and replayed.
					component[component.clip.name].time = 0f;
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
