/*
 * Seeds a player record holding 10 dublons in a temp folder, builds the map scene over that
 * folder, and drives the event panel and reward window by tapping buttons by name. After each step
 * it prints the panel's texts and the stored record. `PaidAdvertise.Result` is set before each
 * DoubleButton tap, so the skipped path runs first and the completed path second.
 */
using System;
using System.IO;
using System.Linq;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Analytics;
using Acme.Cloud.DataService;
using Survival.Map;
using Survival.Views.UIPanels;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The island event panel starts an event for dublons, and its reward window gives
/// the rewards, doubled after a rewarded ad.
/// </summary>
public static class EventsExample
{
    public static void Run()
    {
        var folder = Path.Combine(Path.GetTempPath(), "survival-events-example");
        // The folder is deleted first, so each run starts only from the seeded record.
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        new LocalDataService(folder).SetString("Player", "{\"Dublon\":10}");
        // Each call reads through a new `LocalDataService` on the same folder.
        string Stored() => new LocalDataService(folder).GetString("Player");
        Console.WriteLine("Stored player: " + Stored());
        var context = MapExample.BuildScene(folder);
        Engine.Start();
        var container = context.Container;
        var analytics = container.Resolve<AnalyticsManager>();
        var panel = container.Resolve<EventPanelManager>();
        // `Listen` comes before `Open`, so taps on the panel's buttons are handled.
        panel.Listen();

        var eventPanel = container.Resolve<EventPanel>().transform;
        var rewardWindow = container.Resolve<UIRewardView>().gameObject;
        string Texts(Transform parent) => string.Join(", ", Enumerable.Range(0, parent.childCount).Select(parent.GetChild)
            .Select(c => c.GetComponent<Text>()).Where(t => t != null).Select(t => $"{t.name}={t.text}"));
        void Panel(string step) => Console.WriteLine($"{step}: {Texts(eventPanel)}, start shown {GameObject.Find("StartButton") != null}");
        panel.Open("Shipwreck");
        Panel("Open(Shipwreck)");
        MapExample.Tap("StartButton");
        Panel("Start");
        // The second tap shows whether StartButton is still found; `Tap` prints "not shown" when
        // `GameObject.Find` returns null.
        MapExample.Tap("StartButton");
        Panel("Start again");

        MapExample.Tap("RewardButton");
        // The amount hint follows `BuildScene`, whose settings give `MinRandomAmount` 2 and
        // `MaxRandomAmount` 4.
        Console.WriteLine("Reward window: " + Texts(rewardWindow.transform) + " (Plank stacks 3, Rope 10; amount 1 + 2..4)");
        var ad = container.Resolve<PaidAdvertise>();
        ad.Result = AdvertiseResult.Skipped;
        MapExample.Tap("DoubleButton");
        Console.WriteLine("Ad skipped: " + Texts(rewardWindow.transform) + ", stored: " + Stored());
        ad.Result = AdvertiseResult.Complete;
        MapExample.Tap("DoubleButton");
        Console.WriteLine("Ad complete, doubled (capped): " + Texts(rewardWindow.transform) + ", window shown " + rewardWindow.activeSelf +
                          ", saved: " + Stored());
        Console.WriteLine("Analytics: " + string.Join(", ", analytics.Events.Select(e => e.Name)));

        panel.Open("Lighthouse");
        Panel("Open(Lighthouse)");
        MapExample.Tap("StartButton");
        // Lighthouse costs 20 dublons, and the label expects fewer to remain after Shipwreck's
        // price of 5 is spent.
        Panel("Start with too few dublons");
    }
}
