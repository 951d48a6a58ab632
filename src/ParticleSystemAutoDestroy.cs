/*
 * Deactivates or destroys its object, or its parent, once the particle system has no live
 * particles or has stopped. StopParticleEmmission turns off emission and destroys the object half
 * a second later, whatever the flags say.
 */
using System;
using UnityEngine;

[AddComponentMenu("Effects/ParticleSystemAutoDestroy")]
[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemAutoDestroy : MonoBehaviour
{
	public void Start()
	{
		this.ps = base.GetComponent<ParticleSystem>();
	}

	public void Update()
	{
		// isStopped covers a system stopped by hand while particles may still be alive.
		if (this.ps && (!this.ps.IsAlive() || this.ps.isStopped))
		{
			if (this.deactivate)
			{
				if (this.destroyParent)
				{
					// Needs a parent; destroyParent applies to both deactivation and destruction.
					base.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					base.gameObject.SetActive(false);
				}
			}
			else if (this.destroyParent)
			{
				UnityEngine.Object.Destroy(base.transform.parent.gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public void StopParticleEmmission()
	{
		// EmissionModule is a struct but writes through to the system, so setting enabled takes
		// effect.
		ParticleSystem.EmissionModule emission = base.GetComponent<ParticleSystem>().emission;
		emission.enabled = false;
		UnityEngine.Object.Destroy(base.gameObject, 0.5f);
	}

	public bool destroyParent;

	/// <summary>
	/// Deactivating lets the object be reused, for example by GameObjectPool, instead of being
	/// destroyed.
	/// </summary>
	public bool deactivate;

	private ParticleSystem ps;
}
