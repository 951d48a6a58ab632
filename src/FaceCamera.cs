/*
 * Turns a sprite-like object to face the main camera each LateUpdate. Start gives it an optional
 * random roll, random scale and random position offset. A perspective camera makes it look at the
 * camera, then roll by its spin angle and apply a fixed Euler offset. An orthographic camera
 * restores the rotation it had at Start. An optional sine pulse scales it around its base scale.
 */
using System;
using UnityEngine;

[AddComponentMenu("Utilities/FaceCamera (Utilities)")]
public class FaceCamera : MonoBehaviour
{
	private void Start()
	{
		// Kept for orthographic cameras, where billboarding is replaced by this original rotation.
		this.baseRotation = base.transform.rotation;
		if (this.randomRotation)
		{
			this.rotation = UnityEngine.Random.Range(0f, 360f);
		}
		if (this.randomScale)
		{
			this.scale = UnityEngine.Random.Range(this.scaleMin, this.scaleMax);
			base.transform.localScale = new Vector3(this.scale, this.scale, this.scale);
		}
		else
		{
			this.scale = base.transform.localScale.x;
		}
		// Each axis shifts by up to ±rndOffset, so (1, 0, 0) moves it up to one unit along x.
		base.transform.position += new Vector3(UnityEngine.Random.Range(-this.rndOffset.x, this.rndOffset.x), UnityEngine.Random.Range(-this.rndOffset.y, this.rndOffset.y), UnityEngine.Random.Range(-this.rndOffset.z, this.rndOffset.z));
		this.UpdateRotation();
	}

	private void LateUpdate()
	{
		this.UpdateRotation();
		if (this.pulseSpeed > 0f)
		{
			// With scale 1 and pulseAmt 0.2 the size swings between 0.8 and 1.2.
			float pulseScale = this.scale + Mathf.Sin(Time.time * this.pulseSpeed) * this.scale * this.pulseAmt;
			base.transform.localScale = new Vector3(pulseScale, pulseScale, pulseScale);
		}
	}

	private void UpdateRotation()
	{
		// Looked up on every call, so a change of main camera is picked up.
		this.mainCamera = Camera.main;
		if (this.mainCamera != null)
		{
			if (this.mainCamera.orthographic)
			{
				base.transform.rotation = this.baseRotation;
			}
			else
			{
				// LookAt points the object's forward axis at the camera, with the camera's up as
				// up.
				base.transform.LookAt(this.mainCamera.transform, this.mainCamera.transform.up);
				if (this.rotationSpeed > 0f)
				{
					this.rotation += this.rotationSpeed * Time.deltaTime;
				}
				if (this.rotation != 0f || this.randomRotation || this.rotationSpeed > 0f)
				{
					// Rolls around the freshly set forward axis so the spin stays in the screen
					// plane.
					base.transform.rotation = Quaternion.AngleAxis(this.rotation, base.transform.forward) * base.transform.rotation;
				}
				// Applied last, in local space, after facing and rolling.
				base.transform.rotation *= Quaternion.Euler(this.rotationOffset);
			}
		}
	}

	public bool randomRotation = true;

	public float pulseSpeed;

	public float pulseAmt;

	public float rotationSpeed;

	public float rotation;

	[Space(10f)]
	public bool randomScale = true;

	public float scaleMin = 0.8f;

	public float scaleMax = 1.2f;

	[Space(10f)]
	public Vector3 rndOffset = new Vector3(0f, 0f, 0f);

	public Vector3 rotationOffset = new Vector3(0f, 0f, 0f);

	private Camera mainCamera;

	private Quaternion baseRotation;

	private float scale = 1f;
}
