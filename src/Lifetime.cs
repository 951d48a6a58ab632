/*
 * Destroys its object lifetime seconds after Start, first calling UIManager.ToggleBossStatus when
 * progressLevelOnDeath is set.
 */
using System;
using UnityEngine;

[AddComponentMenu("Utilities/Lifetime")]
public class Lifetime : MonoBehaviour
{
	private void Start()
	{
		this.startTime = Time.time;
	}

	private void Update()
	{
		// Measured in scaled game time, so pausing with a time scale of 0 halts the countdown.
		if (Time.time - this.startTime > this.lifetime)
		{
			if (this.progressLevelOnDeath)
			{
				UIManager.ToggleBossStatus();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private float startTime;

	public float lifetime = 1f;

	public bool progressLevelOnDeath;
}
