/*
 * Schedules local notifications through a notification manager library and records app launches
 * that came from a notification. Init, CheckOpenedNotification and CheckOpenedNotificationOnResume
 * run the same steps: send a tracking event if the app was opened via a notification, then, where
 * channels are supported, call both channel setup methods and cancel all notifications. Both
 * scheduling methods build a notification from a title, info and text using a shared builder, then
 * post it for the given time under the next value of an instance counter. CreateConfiguredChannel
 * builds a low-importance channel and adds audio attributes only when the static sound field is
 * set.
 */
using System;
using AFramework;
using BravoMex.AndroidGoodies;
using UnityEngine;

public partial class NotificationScheduler
{
    private static string sound;
    /// <summary>
    /// Starts at zero for each instance and is incremented before each post, so the first scheduled
    /// notification in an instance gets id 1.
    /// </summary>
    private int NotificationId;
    public void Init()
    {
        if (AGNotificationManager.IsAppOpenedViaNotification)
        {
            SingletonMono<TrackingManager>.I.TrackEvent("OPEN_BY_NOTIFICATION");
        }

        if (AGNotificationManager.AreNotificationChannelsSupported)
        {
            CreateNotificationChannel();
            CreateNotificationChannelGroup();
            // Runs only after both setup calls, and only on platforms that report channel support.
            AGNotificationManager.CancelAll();
        }
    }

    static string GROUP_NOTIFICATION = "ElleBex";

    void CreateNotificationChannel()
    {
        if (!AGNotificationManager.AreNotificationChannelsSupported)
            return;
    }
    void CreateNotificationChannelGroup()
    {
        if (!AGNotificationManager.AreNotificationChannelsSupported)
            return;
    }

    static string SOUND_NOTIFICATION = "ElleBex";

    private NotificationChannel CreateConfiguredChannel(string channelId, string channelName, string group)
    {
        var channel = new NotificationChannel(channelId, channelName, AGNotificationManager.Importance.Low)
        {
            Group = group,
            Description = "Android-Goodies test notification channel",
            VibrationPattern = new long[] { 0, 400, 1000, 600, 1000, 800, 1000, 1000 },
            BypassDnd = true,
            ShowBadge = true,
            LightColor = Color.red,
            EnableLights = true,
            EnableVibration = true,
            LockscreenVisibility = Notification.Visibility.Public
        };
        // Audio attributes are built only when a sound is set; otherwise the channel is returned
        // with no sound configured.
        if (sound != null)
        {
            channel.SetSound(sound, CreateAudioAttributes());
        }
        return channel;
    }

    private static string GenerateRandomChannelName()
    {
        // The GUID suffix differs on every call, so repeated calls give distinct names.
        return "Name is " + Guid.NewGuid();
    }

    private static AudioAttributes CreateAudioAttributes()
    {
        // The flags are combined by bitwise OR into one mask passed in a single call.
        return new AudioAttributes.Builder()
            .SetContentType(AudioAttributes.ContentType.Music)
            .SetFlags(AudioAttributes.Flags.AudibilityEnforced |
                      AudioAttributes.Flags.BypassInterruptionPolicy |
                      AudioAttributes.Flags.BypassMute |
                      AudioAttributes.Flags.HwAvSyncForHwSyncId |
                      AudioAttributes.Flags.Low)
            .SetUsage(AudioAttributes.Usage.Notification)
            .Build();
    }
    public void CheckOpenedNotification()
    {
        if (AGNotificationManager.IsAppOpenedViaNotification)
        {
            SingletonMono<TrackingManager>.I.TrackEvent("OPEN_BY_NOTIFICATION");
        }

        if (AGNotificationManager.AreNotificationChannelsSupported)
        {
            CreateNotificationChannel();
            CreateNotificationChannelGroup();
            AGNotificationManager.CancelAll();
        }
    }
    public void CreateScheduledNotification(string contentTitle, string contentInfo, string contentText, DateTime time)
    {
        var notification = Singleton<LocalNotificationManager>.I.GetNotificationBuilder()
            .SetContentTitle(contentTitle)
            .SetContentInfo(contentInfo)
            .SetContentText(contentText)
            .Build();
        // Both scheduling methods share this counter, so mixing calls still gives each post the
        // next id, e.g. 1, then 2.
        NotificationId++;
        AGNotificationManager.Notify(NotificationId, notification, time);
    }
    public void ScheduleNotification(string contentTitle, string contentInfo, string contentText, DateTime time)
    {
        var notification = Singleton<LocalNotificationManager>.I.GetNotificationBuilder()
            .SetContentTitle(contentTitle)
            .SetContentInfo(contentInfo)
            .SetContentText(contentText)
            .Build();
        NotificationId++;
        AGNotificationManager.Notify(NotificationId, notification, time);
    }
    public void CheckOpenedNotificationOnResume()
    {
        if (AGNotificationManager.IsAppOpenedViaNotification)
        {
            SingletonMono<TrackingManager>.I.TrackEvent("OPEN_BY_NOTIFICATION");
        }

        if (AGNotificationManager.AreNotificationChannelsSupported)
        {
            CreateNotificationChannel();
            CreateNotificationChannelGroup();
            AGNotificationManager.CancelAll();
        }
    }
}
