/*
 * Keeps a child object at a fixed world rotation and at a fixed world-space offset from its
 * parent, whatever the parent's rotation. With lockHeight the object is pinned to a fixed y. The
 * higher the parent is above it, the larger it grows and the more its material fades.
 */
using UnityEngine;

[AddComponentMenu("Utilities/MaintainRotation")]
public class MaintainRotation : MonoBehaviour
{
	private void Start()
	{
		this.Init();
	}

	/// <summary>
	/// Public and guarded, so it can be called early by others and Start does not record the values
	/// again.
	/// </summary>
	public void Init()
	{
		if (!this.initialized)
		{
			this.initialized = true;
			this.initialScale = base.transform.localScale;
			this.initialRotation = base.transform.rotation;
			if (base.transform.parent)
			{
				this.offset = base.transform.position - base.transform.parent.position;
			}
			this.localOffset = base.transform.localPosition;
			// Reads the renderer's own material instance, and that instance is what LateUpdate
			// tints.
			if (base.GetComponent<Renderer>() != null && base.GetComponent<Renderer>().material != null)
			{
				this.initialColor = base.GetComponent<Renderer>().material.GetColor("_Color");
			}
		}
	}

	private void LateUpdate()
	{
		base.transform.rotation = this.initialRotation;
		if (base.transform.parent)
		{
			// Adds the starting local position in world space, so the parent's rotation and scale
			// do not move it.
			base.transform.position = base.transform.parent.position + this.localOffset;
		}
		if (this.lockHeight)
		{
			base.transform.position = new Vector3(base.transform.position.x, this.height, base.transform.position.z);
			if (this.scaleFactor > 0f && base.transform.parent)
			{
				float heightAbove = base.transform.parent.position.y - base.transform.position.y;
				if (heightAbove > 0f)
				{
					// With the parent 5 above and scaleFactor 0.1 the scale becomes 1.5 times the
					// start; with alphaFactor 0.1 the alpha halves.
					base.transform.localScale = this.initialScale * (1f + heightAbove * this.scaleFactor);
					if (base.GetComponent<Renderer>())
					{
						// Clamped at 0 so a high parent cannot produce negative alpha.
						float a = Mathf.Max(0f, this.initialColor.a * (1f - heightAbove * this.alphaFactor));
						base.GetComponent<Renderer>().material.SetColor("_Color", new Color(this.initialColor.r, this.initialColor.g, this.initialColor.b, a));
					}
				}
				else
				{
					base.transform.localScale = this.initialScale;
					if (base.GetComponent<Renderer>())
					{
						base.GetComponent<Renderer>().material.SetColor("_Color", this.initialColor);
					}
				}
			}
		}
	}

	public float scaleFactor = 0.1f;

	public float alphaFactor = 0.1f;

	public bool lockHeight;

	public float height;

	private Quaternion initialRotation;

	private Vector3 offset;

	private Vector3 localOffset;

	private Vector3 initialScale;

	private Color initialColor;

	private bool initialized;
}
