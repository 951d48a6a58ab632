/*
 * Destroys its object after lifetime seconds, detaching the children first so they survive it.
 */
using System;
using UnityEngine;

[AddComponentMenu("Utilities/Destroyer")]
public class Destroyer : MonoBehaviour
{
	private void Start()
	{
		this.startTime = Time.time;
		if (this.unParentChildren)
		{
			base.transform.DetachChildren();
		}
		// A zero or negative lifetime destroys the object in Start.
		if (this.lifetime <= 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Update()
	{
		if (Time.time - this.startTime > this.lifetime)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public float lifetime = 0.1f;

	private float startTime;

	public bool unParentChildren = true;
}
