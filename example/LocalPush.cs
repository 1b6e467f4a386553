using System;
using Push.Local;
using UnityEngine;

/// <summary>
/// Local pushes go out only inside the prime hours; cancel and cancel-all reach the Android
/// device through the native bridge; the iOS provider takes the same calls and does nothing.
/// </summary>
public static class LocalPushExample
{
    public static void Run()
    {
        var hour = DateTime.Now.Hour;
        var settings = new LocalPushManager.Settings { MinHour = hour - 1, MaxHour = hour + 1 };
        Console.WriteLine($"Prime hours {settings.MinHour}..{settings.MaxHour}, now {DateTime.Now:HH:mm}");

        foreach (var provider in new ILocalPush[] { new LocalPushAndroidProvider(), new LocalPushIOSPovider() })
        {
            Console.WriteLine($"-- {provider.GetType().Name}");
            AndroidJavaClass.Calls.Clear();
            var manager = new LocalPushManager(new LocalPushController(provider), settings);
            Console.WriteLine("CreatePushByIndex(First, 0, 30): inside the hours");
            manager.CreatePushByIndex(LocalPushIDs.First, 0, 30);
            Console.WriteLine("CreatePushByIndex(Third, 0, 180): outside the hours");
            manager.CreatePushByIndex(LocalPushIDs.Third, 0, 180);
            Console.WriteLine("CancelPush(Second)");
            manager.CancelPush(LocalPushIDs.Second);
            Console.WriteLine("CancelAllPush()");
            manager.CancelAllPush();
            Console.WriteLine($"{AndroidJavaClass.Calls.Count} calls reached the Android device");
        }
    }
}
