using System;
using System.Linq;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using Xunit;
using Xunit.Abstractions;

public class ScratchE
{
	ITestOutputHelper o;
	public ScratchE(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1), ("introGift", 1), ("CurrentQuest", 1), ("QuestProgress", 4));
		game.Run("click Play");
		game.Run("wait 3");
		o.WriteLine("quest active " + (Quest.main != null) + " " + UIManager.main.questUI.gameObject.activeInHierarchy + " type " + Quest.main?.currentEventType);
		Quest.CheckQuest(Quest.QuestEvent.PopBalloon);
		o.WriteLine("scheduled " + NotificationManager.Scheduled.Count + " enabled " + Notifications.enabled);
		int taps = UIManager.main.gameOverStats.taps;
		game.Run("tap 700 300");
		o.WriteLine("taps " + (UIManager.main.gameOverStats.taps - taps) + " r3 " + UIManager.main.gameOverStats.region3Taps);
		UIManager.ShowGameOver();
		game.Run("wait 3");
		o.WriteLine("go active " + UIManager.main.gameOverUI.activeSelf);
		Assert.True(Commands.Click("DailyGift"));
		o.WriteLine("scheduled " + NotificationManager.Scheduled.Count + " need " + Notifications.needToShowRequestWindow);
		UIManager.main.gameOverUI.GetComponent<GameOverScreen>().ShowTimer();
		o.WriteLine("window " + UIManager.main.notificationsEnableWindow.activeSelf);
		Assert.True(Commands.Click("Enable"));
		o.WriteLine("enabled " + Notifications.enabled + " window " + UIManager.main.notificationsEnableWindow.activeSelf);
		UIManager.main.Restart(false);
		game.Run("wait 2");
		Assert.True(Commands.Click("Settings"));
		o.WriteLine(string.Join("\n", Debug.Lines.TakeLast(15)));
	}
}
