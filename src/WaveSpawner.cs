using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the rounds. Once the tutorial is over it starts wave after wave, each with
/// UIManager.SetRoundNumber; a wave turns its objects (spawners, spawn managers) on, and they stay
/// on. After the last wave the last one's duration repeats.
/// </summary>
public class WaveSpawner : MonoBehaviour
{
	[System.Serializable]
	public class Wave
	{
		public float duration = 30f;
		public List<GameObject> objects = new List<GameObject>();
	}

	/// <summary>
	/// Length in seconds of the wave running now; UIManager fills the round bar over it.
	/// </summary>
	public static float CurrentWaveDuration;

	public List<Wave> waves = new List<Wave>();
	public float defaultDuration = 30f;

	int round;
	float waveTimeLeft;

	void Update()
	{
		if (!Tutorial.finished || UIManager.isGameOver || Player.mainPlayer == null)
		{
			return;
		}
		waveTimeLeft -= Time.deltaTime;
		if (round == 0 || waveTimeLeft <= 0f)
		{
			StartWave(round + 1);
		}
	}

	void StartWave(int n)
	{
		round = n;
		CurrentWaveDuration = defaultDuration;
		if (waves.Count > 0)
		{
			Wave w = waves[Mathf.Min(n, waves.Count) - 1];
			CurrentWaveDuration = w.duration;
			foreach (GameObject o in w.objects)
			{
				if (o != null)
				{
					o.SetActive(true);
				}
			}
		}
		waveTimeLeft = CurrentWaveDuration;
		UIManager.SetRoundNumber(n);
	}
}
