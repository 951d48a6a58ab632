/*
 * Plays one clip chosen at random from animationNames on a given animation layer, then invokes
 * completionCallback and destroys the object once that clip stops.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("Utilities/LayerAnimation")]
public class LayerAnimation : MonoBehaviour
{
	private void Start()
	{
		this.anim = base.GetComponent<Animation>();
		// The int Random.Range excludes its upper bound, so every index is valid.
		this.animationName = this.animationNames[UnityEngine.Random.Range(0, this.animationNames.Length)];
		this.anim[this.animationName].layer = this.layer;
		this.anim.Play(this.animationName);
	}

	private void Update()
	{
		// Checks each frame, so a clip that stops early or loops forever decides when this
		// happens.
		if (!this.anim.IsPlaying(this.animationName))
		{
			if (this.completionCallback != null)
			{
				this.completionCallback.Invoke();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public int layer = 1;

	public bool destroyOnCompletion = true;

	public string[] animationNames;

	public UnityEvent completionCallback;

	private Animation anim;

	private string animationName;
}
