/*
 * Boots a fresh game, then reads the fake device's records of notification channels, channel
 * groups, scheduled reminders and dialogs to check what the game's notification setup left behind.
 * The boot test takes a clock reading before and after the boot. Each reminder's time is then
 * checked against that window, after the same night-time shift the game applies. A second test
 * calls the manager's Init again on a booted game, and a third runs the example component's
 * coroutine frame by frame until its dialog closes.
 */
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
        // Example: 23:30 moves to 06:30 the next morning.
        if (t.Hour >= 23) return t.AddHours(7);
        // Example: 02:15 gets 4 hours added and becomes 06:15 the same day.
        if (t.Hour < 6) return t.AddHours(6 - t.Hour);
        return t;
    }

    // The reminder falls where the rule puts "now + offset" for a now during the boot (the device keeps milliseconds).
    static bool At(DeviceNotification reminder, DateTime from, DateTime to, TimeSpan offset)
    {
        // The slack is the length of the boot plus one millisecond, so a boot of 1.2 s allows
        // 1.201 s either way.
        var slack = to - from + TimeSpan.FromMilliseconds(1);
        // Both ends of the window are tried because "now + offset" can cross 23:00 or 06:00 during
        // the boot, and the shift then differs by whole hours.
        return (reminder.When - Daytime(from + offset)).Duration() <= slack || (reminder.When - Daytime(to + offset)).Duration() <= slack;
    }

    [Fact]
    public void BootSchedulesTheThreeRemindersOnTheGamesChannel()
    {
        var from = DateTime.Now;
        GameRun.Boot(GameRun.NewDataFolder());
        GameRun.Wait(1);
        var to = DateTime.Now;

        // Single throws unless the game's channel id appears exactly once among the device's
        // channels.
        var channel = new NotificationChannel(Device.Channels.Single(c => c.Get<string>("Id") == Channel));
        Assert.Equal(AGNotificationManager.Importance.Low, channel.Importance);
        Assert.Equal(Channel, channel.Group);
        Assert.Equal("Android-Goodies test notification channel", channel.Description);
        Assert.True(channel.ShowBadge && channel.BypassDnd && channel.EnableLights && channel.EnableVibration);
        Assert.Equal(Color.red, channel.LightColor);
        Assert.Equal(Notification.Visibility.Public, channel.LockscreenVisibility);
        Assert.Equal(new long[] { 0, 400, 1000, 600, 1000, 800, 1000, 1000 }, channel.VibrationPattern);
        Assert.Contains(Device.ChannelGroups, g => g.Get<string>("Id") == Channel);

        var reminders = Device.Scheduled.OrderBy(x => x.Id).ToList();
        Assert.Equal(new[] { 1, 2, 3 }, reminders.Select(x => x.Id));
        Assert.All(reminders, x => Assert.Equal("Stick Shadow", x.Title));
        Assert.All(reminders, x => Assert.Equal(Channel, x.ChannelId));
        Assert.Equal(new[] { "Free Lucky Spin!", "Tournament", "Great Reward!" }, reminders.Select(x => x.Info));
        Assert.Equal("Come back and get great reward!", reminders[2].Text);
        // The shifted hour range is checked first, then each reminder's exact time.
        Assert.All(reminders, x => Assert.InRange(x.When.Hour, 6, 22));
        Assert.True(At(reminders[0], from, to, TimeSpan.FromHours(4)), reminders[0].ToString());
        // This reminder is accepted at either two or three days after the boot.
        Assert.True(At(reminders[1], from, to, TimeSpan.FromDays(2)) || At(reminders[1], from, to, TimeSpan.FromDays(3)), reminders[1].ToString());
        Assert.True(At(reminders[2], from, to, TimeSpan.FromDays(1)), reminders[2].ToString());
    }

    [Fact]
    public void ASecondInitCancelsThePendingReminders()
    {
        GameRun.Boot(GameRun.NewDataFolder());
        GameRun.Wait(1);
        Assert.Equal(3, Device.Scheduled.Count);

        // Init is run a second time while the three reminders from the boot are still pending.
        Singleton<LocalNotificationManager>.I.Init();

        Assert.Empty(Device.Scheduled);
        // Init run again leaves exactly one channel with this id, so it neither drops nor
        // duplicates it.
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

        // After 900 frames exactly one dialog is open.
        EnginePlayer.RunFrames(900);
        var dialog = Device.Dialogs.Single();
        Assert.Equal("Progress bar", dialog.Get<string>("Title"));
        Assert.Equal(438, dialog.Get<int>("Max"));

        // Thirty more frames close it.
        EnginePlayer.RunFrames(30);
        Assert.Empty(Device.Dialogs);
    }
}
