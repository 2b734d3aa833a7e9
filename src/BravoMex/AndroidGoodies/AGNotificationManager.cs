// Stand-in for the vendored Android plugin's notification manager (the plugin's core is not in the repository),
// written from the game's calls and working through the Android bridge stand-in. It sits here, beside
// NotificationChannel and NotificationChannelGroup, because it takes and returns them.
using System;
using BravoMex.AndroidGoodies.Internal;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    public static class AGNotificationManager
    {
        // The Java class of the plugin's scheduler, which posts a notification at its time.
        const string SchedulerClass = "com.bravomex.androidgoodies.notifications.ScheduledNotifications";

        /// <summary>
        /// Android's NotificationManager.IMPORTANCE_* values.
        /// </summary>
        public enum Importance
        {
            Low = 2,
            Default = 3
        }

        public static bool IsAppOpenedViaNotification
        {
            get
            {
                if (AGUtils.IsNotAndroidCheck()) return false;
                return AGUtils.Activity.CallAJO("getIntent").CallBool("hasExtra", Notification.OpenedViaNotificationExtra);
            }
        }

        public static bool AreNotificationChannelsSupported => AGUtils.IsApi26OrAbove();

        static AndroidJavaObject NotificationManager => AGUtils.Activity.CallAJO("getSystemService", "notification");

        public static void CreateNotificationChannel(NotificationChannel channel)
        {
            if (!AreNotificationChannelsSupported) return;
            NotificationManager.Call("createNotificationChannel", channel.AJO);
        }

        public static void CreateNotificationChannelGroup(NotificationChannelGroup group)
        {
            if (!AreNotificationChannelsSupported) return;
            NotificationManager.Call("createNotificationChannelGroup", group.AJO);
        }

        /// <summary>
        /// Null when no channel has that id.
        /// </summary>
        public static NotificationChannel GetNotificationChannel(string channelId)
        {
            if (!AreNotificationChannelsSupported) return null;
            var channel = NotificationManager.CallAJO("getNotificationChannel", channelId);
            return channel == null ? null : new NotificationChannel(channel);
        }

        /// <summary>
        /// Null when no group has that id.
        /// </summary>
        public static NotificationChannelGroup GetNotificationChannelGroup(string groupId)
        {
            if (!AreNotificationChannelsSupported) return null;
            var group = NotificationManager.CallAJO("getNotificationChannelGroup", groupId);
            return group == null ? null : new NotificationChannelGroup(group);
        }

        /// <summary>
        /// Posts the notification under the id at the given time; a notification already under that id is replaced.
        /// </summary>
        public static void Notify(int id, Notification notification, DateTime when)
        {
            if (AGUtils.IsNotAndroidCheck()) return;
            new AndroidJavaClass(SchedulerClass).CallStatic("scheduleNotification", AGUtils.Activity, id,
                notification.AJO, CommonUtils.ToMillisSinceEpoch(when));
        }

        /// <summary>
        /// Removes the app's posted notifications and cancels the scheduled ones.
        /// </summary>
        public static void CancelAll()
        {
            if (AGUtils.IsNotAndroidCheck()) return;
            NotificationManager.Call("cancelAll");
            new AndroidJavaClass(SchedulerClass).CallStatic("cancelAll", AGUtils.Activity);
        }
    }
}
