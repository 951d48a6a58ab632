using UnityEngine;

/// <summary>
/// The castle floor everything bounces on. It keeps its x span around the hero, and once a round
/// runs after the tutorial it slowly deflates; full deflation ends the run (UIManager.UpdateInflation).
/// </summary>
public class BouncyCastle : MonoBehaviour
{
	public static BouncyCastle main;

	public float groundHeight = 0f;
	/// <summary>
	/// The castle's x span, min in x and max in y, centred on the castle.
	/// </summary>
	public Vector2 widthLimit = new Vector2(-10f, 10f);
	public float halfWidth = 10f;
	/// <summary>
	/// 0 is fully inflated, 1 is flat.
	/// </summary>
	public float deflationAmt;
	/// <summary>
	/// Deflation per second while a round runs; 0.01 goes flat in 100 seconds.
	/// </summary>
	public float deflationRate = 0.01f;

	void Awake()
	{
		main = this;
		UpdateLimits();
	}

	void Update()
	{
		if (Player.mainPlayer != null)
		{
			Vector3 pos = transform.position;
			pos.x = Player.mainPlayer.transform.position.x;
			transform.position = pos;
			UpdateLimits();
		}

		if (Tutorial.finished && UIManager.RoundNumber > 0 && !UIManager.isGameOver && Player.mainPlayer != null && deflationAmt < 1f)
		{
			deflationAmt = Mathf.Min(1f, deflationAmt + deflationRate * Time.deltaTime);
			UIManager.UpdateInflation();
		}
	}

	void UpdateLimits()
	{
		float x = transform.position.x;
		widthLimit = new Vector2(x - halfWidth, x + halfWidth);
	}
}
