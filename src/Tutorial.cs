using UnityEngine;

/// <summary>
/// The first run's tutorial, on gameRoot and switched on by UIManager. While it runs the tap
/// prompt shows over the hero; each kid the hero slams (SlamBaby, through UIManager.AddCombo) moves
/// it on a step, and after the last step the real run begins.
/// </summary>
public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// The current step, from 0. UIManager.StartGame sets it back to 0.
	/// </summary>
	public static int State;
	public static bool finished;

	/// <summary>
	/// The same value as State.
	/// </summary>
	public static int TutorialState
	{
		get
		{
			return State;
		}
	}

	/// <summary>
	/// Number of steps; one per entry of GameOverStats.tutorialResets.
	/// </summary>
	public int steps = 4;
	public float promptHeight = 2f;

	static Tutorial running;

	void OnEnable()
	{
		running = this;
		finished = false;
	}

	void OnDisable()
	{
		if (running == this)
		{
			running = null;
		}
	}

	void Update()
	{
		Player hero = Player.mainPlayer;
		if (hero == null || hero.dead || UIManager.isGameOver)
		{
			UIManager.HideQuicktimeTapUI();
			return;
		}
		Vector3 pos = UIManager.WorldToCanvasPos(hero.transform.position + Vector3.up * promptHeight);
		UIManager.ShowQuicktimeTapUI(pos);
		UIManager.main.tapUI.anchoredPosition = pos;
	}

	/// <summary>
	/// A kid was slammed: the tutorial moves on a step. Ignored when no tutorial is running.
	/// </summary>
	public static void SlamBaby()
	{
		if (running == null || finished)
		{
			return;
		}
		State++;
		if (State >= running.steps)
		{
			running.Finish();
		}
	}

	void Finish()
	{
		finished = true;
		UIManager.HideQuicktimeTapUI();
		UIManager.main.ResetScore();
		UIManager.main.EnableTutorialQuest();
		enabled = false;
	}
}
