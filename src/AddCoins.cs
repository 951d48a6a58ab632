using System.Collections;
using UnityEngine;

/// <summary>
/// On a candy ParticleSystem: each particle that ends adds amt candy (a negative amt spends).
/// The particles alive after this frame's emits (LateUpdate) less those alive at the end of the
/// frame, after the particle system has aged its particles, are the ones that ended.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class AddCoins : MonoBehaviour
{
	public int amt = 1;

	ParticleSystem ps;
	int countAfterEmits;
	int lateUpdateFrame = -1;

	void OnEnable()
	{
		ps = GetComponent<ParticleSystem>();
		StartCoroutine(CountEnded());
	}

	void LateUpdate()
	{
		countAfterEmits = ps.particleCount;
		lateUpdateFrame = Time.frameCount;
	}

	IEnumerator CountEnded()
	{
		WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
		while (true)
		{
			yield return endOfFrame;
			if (lateUpdateFrame == Time.frameCount)
			{
				for (int ended = countAfterEmits - ps.particleCount; ended > 0; ended--)
				{
					UIManager.AddCoin(amt);
				}
			}
		}
	}
}
