/*
 * Checks the local push manager, which passes pushes through a controller to a platform provider
 * only inside the allowed hour window. The Android provider records its calls in
 * AndroidJavaClass.Calls, which the constructor clears. Calls formats each entry as
 * Class.Method(args) for comparison, and the iOS provider is expected to record nothing.
 */
using System;
using System.Linq;
using Push.Local;
using UnityEngine;
using Xunit;

public class PushTests
{
    public PushTests()
    {
        Engine.Reset();
        AndroidJavaClass.Calls.Clear();
    }

    /// <summary>
    /// Builds a manager whose settings allow pushes from minHour to maxHour.
    /// </summary>
    private static LocalPushManager Manager(ILocalPush provider, int minHour, int maxHour) =>
        new LocalPushManager(new LocalPushController(provider),
            new LocalPushManager.Settings { MinHour = minHour, MaxHour = maxHour });

    private static string[] Calls() =>
        AndroidJavaClass.Calls.Select(c => $"{c.Class}.{c.Method}({string.Join(",", c.Args)})").ToArray();

    [Fact]
    public void PushInsidePrimeHoursAndCancelReachTheAndroidDevice()
    {
        var hour = DateTime.Now.Hour;
        // A window one hour either side of now accepts a push 30 minutes ahead.
        var manager = Manager(new LocalPushAndroidProvider(), hour - 1, hour + 1);

        manager.CreatePushByIndex(LocalPushIDs.First, 0, 30);
        manager.CancelPush(LocalPushIDs.Second);

        Assert.Equal(new[]
        {
            "sdk.push.local.PushManager.StartPush(201,30,,)",
            "sdk.push.local.PushManager.StopPush(202)"
        }, Calls());
        // The delay reaches the device as a long.
        Assert.IsType<long>(AndroidJavaClass.Calls[0].Args[1]);
    }

    // The delay lands at half past the next hour; the window is given relative to that hour.
    [Theory]
    [InlineData(0, 0, true)]   // both edges inclusive
    [InlineData(1, 3, false)]  // window after the push
    [InlineData(-3, -1, false)] // window before the push
    [InlineData(1, -1, false)] // MinHour above MaxHour: no hour passes
    public void PushIsSentOnlyInsidePrimeHours(int minOffset, int maxOffset, bool sent)
    {
        var now = DateTime.Now;
        // At 10:20, delay = 70 minutes lands at 11:30, so hour is 11 and the window offsets are
        // measured from 11.
        long delay = 90 - now.Minute;
        var hour = now.AddMinutes(delay).Hour;

        Manager(new LocalPushAndroidProvider(), hour + minOffset, hour + maxOffset)
            .CreatePushByIndex(LocalPushIDs.Fourth, 0, delay);

        Assert.Equal(sent, AndroidJavaClass.Calls.Any(c => c.Method == "StartPush"));
    }

    [Fact]
    public void CancelAllStopsEveryPushId()
    {
        // Cancelling ignores the window and sends one StopPush per LocalPushIDs value, in enum
        // order.
        Manager(new LocalPushAndroidProvider(), 0, 23).CancelAllPush();

        var ids = Enum.GetValues(typeof(LocalPushIDs)).Cast<int>();
        Assert.Equal(ids.Select(i => $"sdk.push.local.PushManager.StopPush({i})"), Calls());
    }

    [Fact]
    public void IosProviderSendsNothing()
    {
        var hour = DateTime.Now.Hour;
        var manager = Manager(new LocalPushIOSPovider(), hour - 1, hour + 1);

        manager.CreatePushByIndex(LocalPushIDs.First, 0, 30);
        manager.CancelPush(LocalPushIDs.First);
        manager.CancelAllPush();

        Assert.Empty(AndroidJavaClass.Calls);
    }
}
