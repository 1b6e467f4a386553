/*
 * Builds the map scene's objects in code and hands each one to `MapSceneInstaller` through
 * `Engine.Set`. These are five location views with buttons, a camera panel, a director with two
 * timelines, the event panel, the reward window, event settings and items. `Run` builds this
 * scene, creates each location through `LocationFactory`, and taps buttons by name. It then drives
 * `MapCameraManager` through zoom in, zoom out and misclicks, printing the dummy's position, the
 * current timeline and the scroll state after each step. `EventsExample` reuses `BuildScene` and
 * `Tap`.
 */
using System;
using System.IO;
using System.Linq;
using Acme.Analytics;
using Acme.Joys;
using Survival.Map;
using Survival.Map.MapEvents;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The map scene's locations answer taps, and the map camera zooms in and out.
/// </summary>
public static class MapExample
{
    /// <summary>Builds the map scene as its Unity scene holds it; the player's data lives in the folder.</summary>
    public static SceneContext BuildScene(string dataFolder)
    {
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        var installer = context.gameObject.AddComponent<MapSceneInstaller>();
        context.Installers.Add(installer);
        Engine.Set(installer, "_dataFolder", dataFolder);
        // `x += 10` runs before its value is used, so the views stand at x 10, 20, 30, 40 and 50,
        // each at z 5.
        var x = 0;
        foreach (var (field, name) in new[] { ("_house", "House"), ("_raft", "Raft"), ("_boat", "Boat"), ("_temple", "Temple"), ("_islands", "Islands") })
        {
            var view = new GameObject(name).AddComponent<LocationView>();
            view.transform.position = new Vector3(x += 10, 0, 5);
            // A button is named after its view, such as "HouseButton", which is the name `Tap`
            // looks up.
            Engine.Set(view, "_button", Button(name + "Button", view.transform));
            Engine.Set(installer, field, view);
        }
        var panel = new GameObject("CameraPanel").AddComponent<CameraPanel>();
        // The `ScrollRect` sits on the panel's own object; `Run` later finds it with
        // `FindObjectOfType` to print whether it is enabled.
        Engine.Set(panel, "_scroll", panel.gameObject.AddComponent<ScrollRect>());
        Engine.Set(panel, "_zoomOut", Button("ZoomOutButton", panel.transform));
        Engine.Set(installer, "_cameraPanel", panel);
        Engine.Set(installer, "_director", new GameObject("MapDirector").AddComponent<PlayableDirector>());
        // The durations are 2 s and 1.5 s, which are the same waits `Run` uses after zooming in
        // and out.
        Engine.Set(installer, "_timeLines", new[] { Timeline("ZoomInTimeline", 2), Timeline("ZoomOutTimeline", 1.5) });
        Engine.Set(installer, "_dummy", new GameObject("Dummy").AddComponent<Dummy>());
        Engine.Set(installer, "_joys", new GameObject("Joys").AddComponent<JoysPlayer>());
        var splash = new GameObject("Splash").AddComponent<UISplashView>();
        // The splash starts inactive; `Run` prints whether it is active after the taps.
        splash.gameObject.SetActive(false);
        Engine.Set(installer, "_splashView", splash);

        var eventPanel = new GameObject("EventPanel").AddComponent<EventPanel>();
        foreach (var field in new[] { "_name", "_description", "_price", "_dublon" })
            Engine.Set(eventPanel, field, Text("Event" + field, eventPanel.transform));
        Engine.Set(eventPanel, "_start", Button("StartButton", eventPanel.transform));
        Engine.Set(eventPanel, "_reward", Button("RewardButton", eventPanel.transform));
        Engine.Set(installer, "_eventPanel", eventPanel);
        var reward = new GameObject("RewardWindow").AddComponent<UIRewardView>();
        Engine.Set(reward, "_icons", new[] { Text("Icon0", reward.transform), Text("Icon1", reward.transform) });
        Engine.Set(reward, "_amounts", new[] { Text("Amount0", reward.transform), Text("Amount1", reward.transform) });
        Engine.Set(reward, "_dublon", Text("RewardDublon", reward.transform));
        Engine.Set(reward, "_take", Button("TakeButton", reward.transform));
        Engine.Set(reward, "_double", Button("DoubleButton", reward.transform));
        // The reward window starts inactive; `GameObject.Find` skips inactive objects, so its
        // buttons cannot be tapped until it is shown.
        reward.gameObject.SetActive(false);
        Engine.Set(installer, "_rewardView", reward);
        var events = ScriptableObject.CreateInstance<MapEventsSettings>();
        events.Events = new[]
        {
            new EventData { Uid = "Shipwreck", DublonPrice = 5, Rewards = new[] { "Plank", "Rope" } },
            new EventData { Uid = "Lighthouse", DublonPrice = 20, Rewards = new[] { "Rope" } }
        };
        // Rewards get a random extra amount from 2 to 4, as the hint in `EventsExample` states.
        events.MinRandomAmount = 2;
        events.MaxRandomAmount = 4;
        Engine.Set(installer, "_eventsSettings", events);
        var items = ScriptableObject.CreateInstance<Items>();
        // Plank stacks to 3 and Rope to 10.
        Engine.Set(items, "_items", new[]
        {
            new Item { Uid = "Plank", Icon = "icon_plank", StackSize = 3 },
            new Item { Uid = "Rope", Icon = "icon_rope", StackSize = 10 }
        });
        Engine.Set(installer, "_items", items);
        return context;
    }

    private static UISimpleButton Button(string name, Transform parent) => Child<UISimpleButton>(name, parent);

    private static Text Text(string name, Transform parent) => Child<Text>(name, parent);

    private static T Child<T>(string name, Transform parent) where T : Component
    {
        // `Child` creates an object named `name` with component T and parents it to `parent`; both
        // `Button` and `Text` go through it.
        var child = new GameObject(name).AddComponent<T>();
        child.transform.parent = parent;
        return child;
    }

    private static TimelineAsset Timeline(string name, double duration)
    {
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.name = name;
        // A fixed duration is the only content this timeline asset receives.
        timeline.fixedDuration = duration;
        return timeline;
    }

    public static void Tap(string name)
    {
        // `GameObject.Find` finds only active objects, so a hidden button prints "not shown" and
        // gets no click.
        var target = GameObject.Find(name);
        Console.WriteLine("Tap " + name + (target == null ? ": not shown" : ""));
        if (target != null) EventSystem.Click(target);
    }

    public static void Run()
    {
        var folder = Path.Combine(Path.GetTempPath(), "survival-map-example");
        // Deleting the folder makes each run start with no stored player data.
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        var context = BuildScene(folder);
        Engine.Start();
        var container = context.Container;
        var factory = container.Resolve<LocationFactory>();
        foreach (var uid in new[] { "House", "Raft", "BoatIsland", "Temple", "Islands" })
        {
            var location = factory.Create(uid);
            location.Listen();
            // Each location listens as soon as it is created, before any tap.
            Console.WriteLine($"Location {location.Uid} ({location.GetType().Name}) at {location.GetPosition()}");
        }
        var analytics = container.Resolve<AnalyticsManager>();
        Engine.Run(12);
        Tap("HouseButton");
        Tap("RaftButton");
        Console.WriteLine("Splash window shown: " + GameObject.Find("Splash")?.activeInHierarchy);
        Tap("BoatButton");
        Console.WriteLine($"Analytics events: {analytics.Events.Count}, scenes loaded: {string.Join(", ", SceneManager.Loaded)}");
        // The Temple label assumes `GetLocations` keeps the creation order, so index 3 is the
        // fourth uid and index 0 is House.
        factory.GetLocations()[3].SetState(false);
        // A hidden button makes `Find` return null, so the line prints False.
        Console.WriteLine("Temple SetState(false): button shown " + (GameObject.Find("TempleButton") != null));

        var camera = container.Resolve<MapCameraManager>();
        var director = UnityEngine.Object.FindObjectOfType<PlayableDirector>();
        var scroll = UnityEngine.Object.FindObjectOfType<ScrollRect>();
        void Camera(string step) => Console.WriteLine($"{step}: dummy at {GameObject.Find("Dummy").transform.position}, " +
            $"timeline {director.playableAsset?.name}, playing {camera.IsPlaying}, scroll {scroll.enabled}");
        camera.Listen();
        container.Resolve<MapSignals.ZoomOut>().Listen(() => Console.WriteLine("MapSignals.ZoomOut fired"));
        camera.ZoomIn(factory.GetLocations()[0]);
        Camera("ZoomIn(House)");
        // This `ZoomOut` is called while the 2 s zoom-in timeline is still playing.
        camera.ZoomOut();
        Camera("ZoomOut while playing");
        Engine.Run(2);
        Camera("2 s later");
        // After 2 s the zoom-in has run its full length, so this `ZoomOut` starts from a finished
        // zoom-in.
        camera.ZoomOut();
        Camera("ZoomOut");
        Engine.Run(1.5f);
        var misclick = container.Resolve<MapSignals.Misclick>();
        // `Misclick` fires once with the zoom button inactive and once with it active, so both
        // cases can be compared.
        camera.ActiveZoomButton(false);
        Console.WriteLine("Misclick with the zoom button inactive");
        misclick.Fire();
        camera.ActiveZoomButton(true);
        Console.WriteLine("Misclick with the zoom button active");
        misclick.Fire();
        Tap("ZoomOutButton");
    }
}
