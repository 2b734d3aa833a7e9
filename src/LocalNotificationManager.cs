/*
 * Schedules local Android notifications through the AndroidGoodies wrapper. Init should run first:
 * it tracks an app open that came from a notification, registers the group and channel where the
 * OS supports channels, and cancels all notifications. CreateScheduledNotification then takes a
 * fully preset builder from GetNotificationBuilder, overrides its title, info and text, and
 * schedules it for the given time under a new id. The static channel and group ids are used both
 * for registration and by every builder, so notifications go to the channel that Init set up.
 */
using System;
using System.Collections.Generic;
using AFramework;
using BravoMex.AndroidGoodies;
using BravoMex.AndroidGoodies.Internal;
using static BravoMex.AndroidGoodies.Notification;
using UnityEngine;
using Random = UnityEngine.Random;

public class LocalNotificationManager : Singleton<LocalNotificationManager>
{
    private static string SoundFilePath;
    
    /// <summary>
    /// Counter for the ids of scheduled notifications; only CreateScheduledNotification changes it.
    /// </summary>
    private int notificationId;

    /// <summary>
    /// Serves both as the id of the registered channel and as the channel id set on each builder,
    /// so changing it changes both at once.
    /// </summary>
    private static string ChannelIdValue = "ElleBex";
    private static string GroupIdValue = "ElleBex";
    public void Init()
    {
        if (AGNotificationManager.IsAppOpenedViaNotification)
        {
            TrackingManager.I.TrackEvent("OPEN_BY_NOTIFICATION");
        }
        
        if (AGNotificationManager.AreNotificationChannelsSupported)
        {
            CreateNotificationChannel();
            CreateNotificationChannelGroup();
        }
        AGNotificationManager.CancelAll();
    }
    
    public Builder GetNotificationBuilder()
    {
        // Where channels are not supported, both ids are null, so the builder carries no channel
        // or group.
        string channelId = AGNotificationManager.AreNotificationChannelsSupported ? ChannelIdValue : null;
        string groupId = AGNotificationManager.AreNotificationChannelsSupported ? GroupIdValue : null;
        var builder = 
            new Builder(channelId, new Dictionary<string, string>())
                .SetGroup(groupId)
                .SetGroupAlertBehavior(GroupAlert.All)
                .SetChannelId(channelId)
                .SetSmallIcon("notify_icon_small")
                .SetLocalOnly(true)
                .SetBadgeIconType(BadgeIcon.Small)
                .SetContentTitle("Android Goodies")
                .SetContentInfo("Content info")
                .SetContentText("Test notification")
                .SetPriority(Priority.High)
                .SetVibrate(new long[] {1000, 100, 1000, 100, 100})
                .SetColor(new Color(Random.value, Random.value, Random.value))
                .SetColorized(true)
                .SetDefaults(Default.All)
                .SetWhen(CommonUtils.ToMillisSinceEpoch(DateTime.Now))
                .SetShowWhen(true)
                .SetSortKey("xyz")
                .SetAutoCancel(true)
                .SetVisibility(Visibility.Public);

        // A sound is attached only when a file path has been set; otherwise the builder keeps the
        // defaults requested above.
        if (SoundFilePath != null) builder.SetSound(SoundFilePath);

        return builder;
    }

    private void CreateNotificationChannel()
    {
        if (AGNotificationManager.AreNotificationChannelsSupported == false)
            return;

        // The group is registered before the channel that refers to it through group.Id; its
        // display name is a new Guid string.
        var group = new NotificationChannelGroup(GroupIdValue, Guid.NewGuid().ToString())
        {
            Description = "ElleBex Notification channel group"
        };
        AGNotificationManager.CreateNotificationChannelGroup(@group);
        
        var channel = CreateConfiguredChannel(ChannelIdValue, GenerateRandomChannelName(), group.Id);
        channel.ShowBadge = true;
        AGNotificationManager.CreateNotificationChannel(channel);
        var retrievedChannel = AGNotificationManager.GetNotificationChannel(channel.Id);
        var retrievedGroup = AGNotificationManager.GetNotificationChannelGroup(group.Id);
        Debug.LogError("Channel created: " + retrievedChannel + ", with group: " + retrievedGroup);
        Debug.LogError("channel.Id: " + channel.Id);
    }
    
    private void CreateNotificationChannelGroup()
    {
        if (!AGNotificationManager.AreNotificationChannelsSupported)
            return;

        // Same id as the group made in CreateNotificationChannel, so this second step in Init
        // targets that group again, with a new random name and another description.
        var group = new NotificationChannelGroup(GroupIdValue, GenerateRandomChannelName())
        {
            Description = "ElleBex Notification channel"
        };
        AGNotificationManager.CreateNotificationChannelGroup(@group);
        var retrievedGroup = AGNotificationManager.GetNotificationChannelGroup(group.Id);
        Debug.LogError("Channel group: " + retrievedGroup);
        Debug.LogError("group.Id: " + group.Id);
    }

    private NotificationChannel CreateConfiguredChannel(string id, string channelName, string groupId)
    {
        var channel = new NotificationChannel(id, channelName, AGNotificationManager.Importance.Low)
        {
            Group = groupId,
            Description = "Android-Goodies test notification channel",
            VibrationPattern = new long[] {0, 400, 1000, 600, 1000, 800, 1000, 1000},
            BypassDnd = true,
            ShowBadge = true,
            LightColor = Color.red,
            EnableLights = true,
            EnableVibration = true,
            LockscreenVisibility = Visibility.Public
        };
        // As in the builder, the channel gets a sound only when a path is set; the attributes mark
        // it as notification audio.
        if (SoundFilePath != null)
            channel.SetSound(SoundFilePath, CreateAudioAttributes());
        return channel;
    }

    /// <summary>
    /// A new Guid on each call gives every channel or group a different display name, even when the
    /// ids stay fixed.
    /// </summary>
    private static string GenerateRandomChannelName()
    {
        return "Name is " + Guid.NewGuid();
    }

    private static AudioAttributes CreateAudioAttributes()
    {
        return new AudioAttributes.Builder()
            .SetContentType(AudioAttributes.ContentType.Music)
            .SetFlags(AudioAttributes.Flags.FlagAll)
            .SetUsage(AudioAttributes.Usage.Notification)
            .Build();
    }
    
    /// <summary>
    /// The builder's placeholder title, info and text are replaced by the arguments, and time is
    /// passed straight to Notify.
    /// </summary>
    public void CreateScheduledNotification(string contentTitle, string contentInfo, string contentText, DateTime time)
    {
        var notification = GetNotificationBuilder()
            .SetContentTitle(contentTitle)
            .SetContentInfo(contentInfo)
            .SetContentText(contentText)
            .Build();
        // Incremented before use, so the first scheduled id is 1, the next is 2, and no two calls
        // on this instance share an id.
        notificationId++;
        AGNotificationManager.Notify(notificationId, notification, time);
    }
}
