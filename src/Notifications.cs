using UnityEngine;
using System;

using Assets.SimpleAndroidNotifications;

class Notifications
{
    public static int enabled = -1;
    public static bool needToShowRequestWindow = false;
    public static void CancelAll()
    {
#if UNITY_ANDROID
        NotificationManager.Cancel(1);
        NotificationManager.Cancel(2);
#endif
    }

    public static void QuestNotification()
    {
        if (enabled < 1)
            return;
#if UNITY_ANDROID

        var notificationParams = new NotificationParams
        {
            Id = 1,
            Delay = TimeSpan.FromHours(1),
            Title = XUtils.Translate("You have a new quest in Bounce House [game name]!"),
            Message = XUtils.Translate("You have a new quest in Bounce House [game name]!"),
            Ticker = XUtils.Translate("You have a new quest in Bounce House [game name]!"),
            Sound = false,
            Vibrate = false,
            Light = true,
            SmallIcon = NotificationIcon.Star,
            SmallIconColor = new Color(0.223f, 0.486f, 1),
            LargeIcon = "app_icon"
        };


        NotificationManager.SendCustom(notificationParams);
#endif
    }

    public static void CancelQuestNotification()
    {
#if UNITY_ANDROID
        NotificationManager.Cancel(1);
#endif
    }



    public static void GiftNotification()
    {
        if (enabled < 0)
        {
            needToShowRequestWindow = true;
        }

        if (enabled < 1)
            return;
#if UNITY_ANDROID

        var notificationParams = new NotificationParams
        {
            Id = 2,
            Delay = TimeSpan.FromHours(4),
            Title = XUtils.Translate("You have a free gift in Bounce House [game name]!"),
            Message = XUtils.Translate("You have a free gift in Bounce House [game name]!"),
            Ticker = XUtils.Translate("You have a free gift in Bounce House [game name]!"),
            Sound = false,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Star,
            SmallIconColor = new Color(0.223f, 0.486f, 1),
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(notificationParams);
#endif
    }



}
