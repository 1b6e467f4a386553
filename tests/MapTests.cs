/*
 * Builds the map scene the map and event tests use, and tests the map's locations and camera. The
 * MapScene constructor resets the engine and the list of loaded scenes, adds a SceneContext with
 * the map installer, and fills the installer's fields. These cover a fresh data folder, five
 * location views, a camera panel with its scroll and zoom-out button, a director with two
 * timelines, and a splash view that starts inactive. Extra fields must be set before Start, which
 * runs the engine and keeps the context's container for Get. MapTests then drives taps, location
 * factory uids and zooms through the running scene.
 */
using System.IO;
using System.Linq;
using Acme.Analytics;
using Survival.Map;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;
using Zenject;

/// <summary>The map scene as its Unity scene holds it, started with the map-scene installer.</summary>
public class MapScene
{
    public readonly MapSceneInstaller Installer;
    /// <summary>
    /// Each scene gets its own random folder under the temp path, so no saved player carries over
    /// from an earlier test. It is handed to the installer as _dataFolder.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "survival-tests", Path.GetRandomFileName());
    public DiContainer Container;

    public MapScene()
    {
        Engine.Reset();
        // The list is cleared because the tests assert its exact contents.
        SceneManager.Loaded.Clear();
        var context = new GameObject("Context").AddComponent<SceneContext>();
        context.Installers.Add(Installer = context.gameObject.AddComponent<MapSceneInstaller>());
        Set("_dataFolder", Folder);
        foreach (var name in new[] { "House", "Raft", "Boat", "Temple", "Islands" })
        {
            var view = Add<LocationView>(name);
            // Each view's x is its name's length: House 5, Raft 4, Boat 4, Temple 6 and Islands 7.
            // The Dummy position checks rely on these.
            view.transform.position = new Vector3(name.Length, 0, 1);
            Engine.Set(view, "_button", Add<UISimpleButton>(name + "Button"));
            // The installer field is "_" plus the lower-case name, for example "_house" and
            // "_islands".
            Set("_" + name.ToLower(), view);
        }
        var panel = Add<CameraPanel>("Panel");
        Engine.Set(panel, "_scroll", Add<ScrollRect>("Scroll"));
        Engine.Set(panel, "_zoomOut", Add<UISimpleButton>("ZoomOutButton"));
        Set("_cameraPanel", panel);
        Set("_director", Add<PlayableDirector>("Director"));
        // In the zoom tests index 0, lasting 2 s, plays for zoom-in, and index 1, lasting 1 s,
        // plays for zoom-out.
        Set("_timeLines", new[] { new TimelineAsset { fixedDuration = 2 }, new TimelineAsset { fixedDuration = 1 } });
        Set("_dummy", Add<Dummy>("Dummy"));
        Set("_joys", Add<Acme.Joys.JoysPlayer>("Joys"));
        Set("_splashView", Add<UISplashView>("Splash"));
        // While inactive the splash is not found by FindObjectOfType. A found splash therefore
        // means the game made it active.
        GameObject.Find("Splash").SetActive(false);
    }

    public static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Writes into the installer's field. It only takes effect before Start, because SceneContext
    /// runs its installers in Awake.
    /// </summary>
    public void Set(string field, object value) => Engine.Set(Installer, field, value);

    public MapScene Start()
    {
        Engine.Start();
        // The container exists only once SceneContext.Awake has run during Engine.Start.
        Container = Installer.gameObject.GetComponent<SceneContext>().Container;
        return this;
    }

    public T Get<T>() => Container.Resolve<T>();

    /// <summary>
    /// GameObject.Find skips inactive objects, so a hidden button cannot be tapped.
    /// </summary>
    public static void Tap(string name) => EventSystem.Click(GameObject.Find(name));

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
}

public class MapTests
{
    /// <summary>
    /// xUnit makes a new MapTests instance for each test, so each test gets a freshly built scene.
    /// </summary>
    private readonly MapScene _scene = new MapScene();

    [Fact]
    public void HouseTapSendsAnalyticsAndLoadsGame()
    {
        _scene.Start();
        _scene.Get<LocationFactory>().Create("House").Listen();
        // The tap comes after 3 simulated seconds, which is what the "Time" parameter of the first
        // event reports.
        Engine.Run(3);
        MapScene.Tap("HouseButton");
        var events = _scene.Get<AnalyticsManager>().Events;
        Assert.Equal(new[] { "window.look.Map", "game.session.start.playbutton" }, events.Select(e => e.Name));
        Assert.Equal("3", events[0].Parameters["Time"]);
        Assert.Equal(new[] { "Game" }, SceneManager.Loaded);
    }

    [Theory]
    [InlineData("Raft", "Raft", 2, true)]
    [InlineData("BoatIsland", "Boat", 0, false)]
    [InlineData("Temple", "Temple", 0, false)]
    [InlineData("Islands", "Islands", 0, false)]
    public void OtherLocationsOnTap(string uid, string view, int events, bool starts)
    {
        _scene.Start();
        var location = _scene.Get<LocationFactory>().Create(uid);
        Assert.Equal(uid, location.Uid);
        location.Listen();
        MapScene.Tap(view + "Button");
        Assert.Equal(events, _scene.Get<AnalyticsManager>().Events.Count);
        Assert.Equal(starts, SceneManager.Loaded.Contains("Game"));
        Assert.Equal(starts, MapScene.Find<UISplashView>() != null);
    }

    [Fact]
    public void CreateOfUnknownUidFails()
    {
        _scene.Start();
        // "Boat" is only a view name, not a uid the factory knows, so Create throws.
        Assert.Throws<ZenjectException>(() => _scene.Get<LocationFactory>().Create("Boat"));
    }

    [Fact]
    public void ZoomInThenOutPlaysTimelinesAndTogglesScroll()
    {
        _scene.Start();
        var camera = _scene.Get<MapCameraManager>();
        var director = MapScene.Find<PlayableDirector>();
        var timelines = _scene.Get<TimelineAsset[]>();
        var zoomOuts = 0;
        _scene.Get<MapSignals.ZoomOut>().Listen(() => zoomOuts++);
        camera.Listen();
        camera.ZoomIn(_scene.Get<LocationFactory>().Create("Temple"));
        // The Dummy moves to the Temple view at x = 6.
        Assert.Equal(new Vector3(6, 0, 1), MapScene.Find<Dummy>().transform.position);
        Assert.Same(timelines[0], director.playableAsset);
        Assert.False(MapScene.Find<ScrollRect>().enabled);
        // The zoom-in timeline lasts 2 s: it is still playing at 1.9 s and done at 2.0 s, so this
        // ZoomOut is accepted.
        Engine.Run(1.9f);
        Assert.True(camera.IsPlaying);
        Engine.Run(0.1f);
        camera.ZoomOut();
        Assert.Same(timelines[1], director.playableAsset);
        Assert.True(MapScene.Find<ScrollRect>().enabled);
        // camera.Listen, called earlier, is what makes this tap fire ZoomOut exactly once.
        MapScene.Tap("ZoomOutButton");
        Assert.Equal(1, zoomOuts);
    }

    [Theory]
    [InlineData(true, 0.5f)]
    [InlineData(false, 0)]
    public void ZoomOutRefusedWhilePlayingOrNotZoomedIn(bool zoomIn, float wait)
    {
        _scene.Start();
        var camera = _scene.Get<MapCameraManager>();
        if (zoomIn) camera.ZoomIn(_scene.Get<LocationFactory>().Create("House"));
        Engine.Run(wait);
        camera.ZoomOut();
        // When zoomed in and still playing at 0.5 s, ZoomOut leaves timeline 0 and the disabled
        // scroll untouched. When never zoomed in, the director has no asset and the scroll stays
        // enabled.
        Assert.Equal(zoomIn ? _scene.Get<TimelineAsset[]>()[0] : null, MapScene.Find<PlayableDirector>().playableAsset);
        Assert.Equal(!zoomIn, MapScene.Find<ScrollRect>().enabled);
    }

    [Fact]
    public void ZoomInWhenCloseKeepsTheShot()
    {
        _scene.Start();
        var camera = _scene.Get<MapCameraManager>();
        var factory = _scene.Get<LocationFactory>();
        camera.ZoomIn(factory.Create("House"));
        Engine.Run(3);
        camera.ZoomIn(factory.Create("Islands"));
        // Once House's zoom has finished, a second ZoomIn leaves the Dummy at House's x = 5 and
        // plays nothing.
        Assert.Equal(new Vector3(5, 0, 1), MapScene.Find<Dummy>().transform.position);
        Assert.False(camera.IsPlaying);
    }

    [Fact]
    public void ZoomInRefusedWhileZoomOutPlays()
    {
        _scene.Start();
        var camera = _scene.Get<MapCameraManager>();
        var factory = _scene.Get<LocationFactory>();
        camera.ZoomIn(factory.Create("House"));
        Engine.Run(3);
        camera.ZoomOut();
        // During the 1 s zoom-out this ZoomIn is refused and the scroll stays enabled. After 3 s
        // it works: the Dummy goes to Islands at x = 7 and timeline 0 plays again.
        camera.ZoomIn(factory.Create("Islands"));
        Assert.True(MapScene.Find<ScrollRect>().enabled);
        Engine.Run(3);
        camera.ZoomIn(factory.Create("Islands"));
        Assert.Equal(new Vector3(7, 0, 1), MapScene.Find<Dummy>().transform.position);
        Assert.Same(_scene.Get<TimelineAsset[]>()[0], MapScene.Find<PlayableDirector>().playableAsset);
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 1)]
    public void MisclickZoomsOutOnlyWithTheButtonActive(bool active, int fired)
    {
        _scene.Start();
        var camera = _scene.Get<MapCameraManager>();
        var zoomOuts = 0;
        _scene.Get<MapSignals.ZoomOut>().Listen(() => zoomOuts++);
        camera.Listen();
        // A Misclick fires ZoomOut only while the zoom button is active.
        camera.ActiveZoomButton(active);
        _scene.Get<MapSignals.Misclick>().Fire();
        Assert.Equal(fired, zoomOuts);
    }
}
