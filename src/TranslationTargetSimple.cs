using UnityEngine;

/// <summary>
/// Keeps its object at its target's position; the target is the hero when none is set.
/// </summary>
public class TranslationTargetSimple : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (target == null && Player.mainPlayer != null)
		{
			target = Player.mainPlayer.transform;
		}
		if (target != null)
		{
			transform.position = target.position;
		}
	}
}
