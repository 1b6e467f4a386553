/*
 * Tests of the map's event panel and reward window in the map scene. The constructor puts the
 * panel with its four texts and its Start and Reward buttons into the installer, along with the
 * reward window with its icon and amount texts and its Take and Double buttons. It also adds one
 * event, "Shipwreck", priced at 5 dublons and rewarding Plank and Rope, and item stack sizes of 3
 * and 8. Open may write a saved player with a dublon count, then starts the scene and opens the
 * event. Saved reads the player back from the same data folder, so the asserts see what was
 * stored.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Advertising;
using Acme.Advertising.Enums;
using Acme.Analytics;
using Acme.Cloud.DataService;
using Survival.Controllers;
using Survival.Map;
using Survival.Map.MapEvents;
using Survival.Views.UIPanels;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventsTests
{
    private readonly MapScene _scene = new MapScene();
    /// <summary>
    /// _panel holds name, description, price and the player's dublons in that order, so index 3 is
    /// the dublon count.
    /// </summary>
    private readonly Text[] _panel, _amounts;

    public EventsTests()
    {
        var panel = MapScene.Add<EventPanel>("Panel");
        _panel = new[] { "_name", "_description", "_price", "_dublon" }.Select(f => Text(panel, f)).ToArray();
        Engine.Set(panel, "_start", MapScene.Add<UISimpleButton>("Start"));
        Engine.Set(panel, "_reward", MapScene.Add<UISimpleButton>("Reward"));
        _scene.Set("_eventPanel", panel);
        var view = MapScene.Add<UIRewardView>("Window");
        Engine.Set(view, "_icons", new[] { MapScene.Add<Text>("I0"), MapScene.Add<Text>("I1") });
        Engine.Set(view, "_amounts", _amounts = new[] { MapScene.Add<Text>("A0"), MapScene.Add<Text>("A1") });
        Text(view, "_dublon");
        Engine.Set(view, "_take", MapScene.Add<UISimpleButton>("Take"));
        Engine.Set(view, "_double", MapScene.Add<UISimpleButton>("Double"));
        _scene.Set("_rewardView", view);
        var events = ScriptableObject.CreateInstance<MapEventsSettings>();
        events.Events = new[] { new EventData { Uid = "Shipwreck", DublonPrice = 5, Rewards = new[] { "Plank", "Rope" } } };
        // With min equal to max the random amount is always 4. That is capped to Plank's stack
        // size of 3.
        events.MinRandomAmount = events.MaxRandomAmount = 4;
        _scene.Set("_eventsSettings", events);
        var items = ScriptableObject.CreateInstance<Items>();
        Engine.Set(items, "_items", new[] { new Item { Uid = "Plank", StackSize = 3 }, new Item { Uid = "Rope", StackSize = 8 } });
        _scene.Set("_items", items);
    }

    /// <summary>
    /// Adds a Text object named after the field and sets it into that field of the view.
    /// </summary>
    private static Text Text(object view, string field)
    {
        var text = MapScene.Add<Text>(field);
        Engine.Set(view, field, text);
        return text;
    }

    private EventPanelManager Open(int? dublons)
    {
        // With null nothing is written, so the folder holds no player and the game starts from a
        // new one.
        if (dublons != null) new LocalDataService(_scene.Folder).SetString("Player", "{\"Dublon\":" + dublons + "}");
        var panel = _scene.Start().Get<EventPanelManager>();
        panel.Listen();
        panel.Open("Shipwreck");
        return panel;
    }

    /// <summary>
    /// A fresh PlayerManager over the same folder reads what was written to disk, not the running
    /// game's player object.
    /// </summary>
    private PlayerJson Saved() => new PlayerManager(new LocalDataService(_scene.Folder)).GetPlayerJson();

    [Fact]
    public void OpenShowsTheEventAndStartPaysForIt()
    {
        Open(10);
        // The price "5" is the event's DublonPrice, and "10" is the seeded dublon count.
        Assert.Equal(new[] { "Shipwreck", "A ship lies broken on the reef. Search its hold for planks and rope.", "5", "10" },
            _panel.Select(t => t.text));
        MapScene.Tap("Start");
        // Paying the price leaves 10 - 5 = 5.
        Assert.Equal("5", _panel[3].text);
        Assert.True(_scene.Get<MapEventsManager>().IsEventStarted());
        // GameObject.Find skips inactive objects, so null means the Start button was hidden or
        // destroyed.
        Assert.Null(GameObject.Find("Start"));
        Assert.Equal("map.islands.start", _scene.Get<AnalyticsManager>().Events.Single().Name);
    }

    [Fact]
    public void TakeStoresTheCappedRewardsFinishesAndGoesBack()
    {
        Open(10);
        MapScene.Tap("Start");
        MapScene.Tap("Reward");
        Assert.Equal(new[] { "3", "5" }, _amounts.Select(t => t.text));
        MapScene.Tap("Take");
        var saved = Saved();
        // Plank is capped at 3 and Rope is saved as 5. The dublons stay at 5 after paying, and
        // StartedEvent is cleared once the event finishes.
        Assert.Equal(new[] { 3, 5 }, new[] { saved.Stacks["Plank"], saved.Stacks["Rope"] });
        Assert.Equal(5, saved.Dublon);
        Assert.Null(saved.StartedEvent);
        Assert.Null(GameObject.Find("Window"));
        Assert.Equal("map.islands.done", _scene.Get<AnalyticsManager>().Events.Last().Name);
    }

    [Theory]
    [InlineData(AdvertiseResult.Complete, 8, "8")]
    [InlineData(AdvertiseResult.Skipped, 0, "5")]
    public void DoubleGivesTheCappedDoubleOnlyWhenTheAdCompletes(AdvertiseResult result, int rope, string shown)
    {
        Open(10);
        // The ad's result is set before Double is tapped. Reward is tapped here without Start.
        _scene.Get<PaidAdvertise>().Result = result;
        MapScene.Tap("Reward");
        MapScene.Tap("Double");
        // On Complete, Rope's 5 doubles to 10 and is capped to its stack size 8, while Plank stays
        // 3. On Skipped nothing is saved, GetValueOrDefault gives 0, and the window stays open.
        Assert.Equal(rope, Saved().Stacks.GetValueOrDefault("Rope"));
        Assert.Equal(new[] { "3", shown }, _amounts.Select(t => t.text));
        Assert.Equal(rope == 0, GameObject.Find("Window") != null);
    }

    [Theory]
    [InlineData(4, "4")]
    [InlineData(null, "0")]
    public void TooFewDublonsStartNothingAndANewPlayerSeesZero(int? stored, string shown)
    {
        var panel = Open(stored);
        // The running player's dublons are set to 4, one below the price of 5, before the event is
        // reopened. The panel shows the stored count, or "0" for a new player, and tapping Start
        // does nothing.
        _scene.Get<PlayerManager>().GetPlayerJson().Dublon = 4;
        panel.Open("Shipwreck");
        Assert.Equal(shown, _panel[3].text);
        MapScene.Tap("Start");
        Assert.False(_scene.Get<MapEventsManager>().IsEventStarted());
        Assert.Empty(_scene.Get<AnalyticsManager>().Events);
    }
}
