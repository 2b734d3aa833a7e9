using System;
using System.Linq;
using AFramework;
using AndroidDevice;
using AndroidGoodiesExamples;
using BravoMex.AndroidGoodies;
using UnityEngine;
using Xunit;

public class NotificationTests
{
    const string Channel = "ElleBex";

    // The game's rule for a reminder's time: past 23:00 it moves 7 hours on (to the 6 o'clock hour next morning),
    // before 06:00 it moves into the 6 o'clock hour.
    static DateTime Daytime(DateTime t)
    {
        if (t.Hour >= 23) return t.AddHours(7);
        if (t.Hour < 6) return t.AddHours(6 - t.Hour);
        return t;
    }

    // The reminder falls where the rule puts "now + offset" for a now during the boot (the device keeps milliseconds).
    static bool At(DeviceNotification n, DateTime from, DateTime to, TimeSpan offset)
    {
        var slack = to - from + TimeSpan.FromMilliseconds(1);
        return (n.When - Daytime(from + offset)).Duration() <= slack || (n.When - Daytime(to + offset)).Duration() <= slack;
    }

    [Fact]
    public void BootSchedulesTheThreeRemindersOnTheGamesChannel()
    {
        var from = DateTime.Now;
        GameRun.Boot(GameRun.NewDataFolder());
        GameRun.Wait(1);
        var to = DateTime.Now;

        var channel = new NotificationChannel(Device.Channels.Single(c => c.Get<string>("Id") == Channel));
        Assert.Equal(AGNotificationManager.Importance.Low, channel.Importance);
        Assert.Equal(Channel, channel.Group);
        Assert.Equal("Android-Goodies test notification channel", channel.Description);
        Assert.True(channel.ShowBadge && channel.BypassDnd && channel.EnableLights && channel.EnableVibration);
        Assert.Equal(Color.red, channel.LightColor);
        Assert.Equal(Notification.Visibility.Public, channel.LockscreenVisibility);
        Assert.Equal(new long[] { 0, 400, 1000, 600, 1000, 800, 1000, 1000 }, channel.VibrationPattern);
        Assert.Contains(Device.ChannelGroups, g => g.Get<string>("Id") == Channel);

        var n = Device.Scheduled.OrderBy(x => x.Id).ToList();
        Assert.Equal(new[] { 1, 2, 3 }, n.Select(x => x.Id));
        Assert.All(n, x => Assert.Equal("Stick Shadow", x.Title));
        Assert.All(n, x => Assert.Equal(Channel, x.ChannelId));
        Assert.Equal(new[] { "Free Lucky Spin!", "Tournament", "Great Reward!" }, n.Select(x => x.Info));
        Assert.Equal("Come back and get great reward!", n[2].Text);
        Assert.All(n, x => Assert.InRange(x.When.Hour, 6, 22));
        Assert.True(At(n[0], from, to, TimeSpan.FromHours(4)), n[0].ToString());
        Assert.True(At(n[1], from, to, TimeSpan.FromDays(2)) || At(n[1], from, to, TimeSpan.FromDays(3)), n[1].ToString());
        Assert.True(At(n[2], from, to, TimeSpan.FromDays(1)), n[2].ToString());
    }

    [Fact]
    public void ASecondInitCancelsThePendingReminders()
    {
        GameRun.Boot(GameRun.NewDataFolder());
        GameRun.Wait(1);
        Assert.Equal(3, Device.Scheduled.Count);

        Singleton<LocalNotificationManager>.I.Init();

        Assert.Empty(Device.Scheduled);
        Assert.Single(Device.Channels, c => c.Get<string>("Id") == Channel);
    }

    [Fact]
    public void TheExampleProgressDialogShowsUntilItsProgressRunsOut()
    {
        EnginePlayer.Reset();
        var example = new GameObject("NewNotificationsTest").AddComponent<NewNotificationsTest>();
        // The example's coroutine is private and nothing in the game starts it.
        example.StartCoroutine((System.Collections.IEnumerator)typeof(NewNotificationsTest)
            .GetMethod("SimulteDelay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(example, null));

        EnginePlayer.RunFrames(900);
        var dialog = Device.Dialogs.Single();
        Assert.Equal("Progress bar", dialog.Get<string>("Title"));
        Assert.Equal(438, dialog.Get<int>("Max"));

        EnginePlayer.RunFrames(30);
        Assert.Empty(Device.Dialogs);
    }
}
