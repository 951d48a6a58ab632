// Stand-in for the Simple Android Notifications plug-in (namespace
// Assets.SimpleAndroidNotifications): scheduled notifications are kept in a list and printed;
// a new one with the id of a scheduled one replaces it, and Cancel removes it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Star
	}

	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		public bool Sound;
		public bool Vibrate;
		public bool Light;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;
	}

	public static class NotificationManager
	{
		/// <summary>The notifications scheduled and not cancelled, in the order they were sent.</summary>
		public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

		public static int SendCustom(NotificationParams notificationParams)
		{
			Scheduled.RemoveAll(n => n.Id == notificationParams.Id);
			Scheduled.Add(notificationParams);
			Debug.Log("Notification " + notificationParams.Id + " scheduled in " + notificationParams.Delay + ": " + notificationParams.Title);
			return notificationParams.Id;
		}

		public static void Cancel(int id)
		{
			if (Scheduled.RemoveAll(n => n.Id == id) > 0)
			{
				Debug.Log("Notification " + id + " cancelled");
			}
		}
	}
}
