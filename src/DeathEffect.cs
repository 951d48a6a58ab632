using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks a kill effect. Every live one is kept in a list so ClearAllEffects can remove them all.
/// </summary>
public class DeathEffect : MonoBehaviour
{
	static List<DeathEffect> live = new List<DeathEffect>();

	void Awake()
	{
		live.Add(this);
	}

	void OnDestroy()
	{
		live.Remove(this);
	}

	public static void ClearAllEffects()
	{
		foreach (DeathEffect d in live.ToArray())
		{
			if (d != null)
			{
				Destroy(d.gameObject);
			}
		}
		live.Clear();
	}
}
