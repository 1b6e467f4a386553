/*
 * Builds the map scene's container. It binds the pause and back signals, the window controller and
 * the player data saved through LocalDataService. It also binds the privacy window, five map
 * locations, level loading, analytics, the splash, the map camera and island events with their
 * rewards. The scene's serialized views and assets are bound as instances, and managers are bound
 * AsSingle, so each manager class is created once per scene container on first resolve.
 */
using Acme.Advertising;
using Acme.Analytics;
using Acme.Cloud.DataService;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Joys;
using Acme.Localization;
using Acme.Localization.Interfaces;
using Containers.Controllers;
using LoadLevelManager;
using Survival.Controllers;
using Survival.Map;
using Survival.Map.MapEvents;
using Survival.Signals;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Zenject;

/// <summary>
/// The map scene, the first scene of the game: its windows, signals and services.
/// </summary>
public class MapSceneInstaller : MonoInstaller<MapSceneInstaller>
{
    /// <summary>
    /// Bound only for LocalDataService, so an injected string elsewhere in the scene does not
    /// receive it.
    /// </summary>
    [SerializeField] private string _dataFolder;
    [SerializeField] private UIPrivacyUpdateView _privacyUpdateView;
    [SerializeField] private LocationView _house;
    [SerializeField] private LocationView _raft;
    [SerializeField] private LocationView _boat;
    [SerializeField] private LocationView _temple;
    [SerializeField] private LocationView _islands;
    [SerializeField] private CameraPanel _cameraPanel;
    [SerializeField] private PlayableDirector _director;
    [SerializeField] private TimelineAsset[] _timeLines;
    [SerializeField] private Dummy _dummy;
    [SerializeField] private JoysPlayer _joys;
    [SerializeField] private UISplashView _splashView;
    [SerializeField] private EventPanel _eventPanel;
    [SerializeField] private UIRewardView _rewardView;
    [SerializeField] private MapEventsSettings _eventsSettings;
    [SerializeField] private Items _items;

    public override void InstallBindings()
    {
        Container.DeclareSignal<Pause>();
        Container.DeclareSignal<OnBack>();
        Container.Bind<WindowsController>().AsSingle();

        // The data folder is bound only for the data service.
        Container.BindInstance(_dataFolder).WhenInjectedInto<LocalDataService>();
        // One data service per scene, so PlayerManager and everything reading it share the same
        // stored folder.
        Container.Bind<IDataService>().To<LocalDataService>().AsSingle();
        Container.Bind<PlayerManager>().AsSingle();

        // The privacy window opens at start (Initialize) when its rule says so.
        Container.BindInstance(_privacyUpdateView);
        // BindInterfacesAndSelfTo exposes its interfaces too, which is how Zenject can call its
        // Initialize at start.
        Container.BindInterfacesAndSelfTo<PrivacyUpdateManager>().AsSingle();
        Container.Bind<PrivacyUpdateManager.Transitions>().AsSingle();

        // Map locations: each view under its id, each controller as ILocation under its Uid.
        Container.BindInstance(_house).WithId("House");
        Container.BindInstance(_raft).WithId("Raft");
        Container.BindInstance(_boat).WithId("BoatIsland");
        Container.BindInstance(_temple).WithId("Temple");
        Container.BindInstance(_islands).WithId("Islands");
        Container.Bind<ILocation>().WithId("House").To<HouseLocationController>().AsSingle();
        Container.Bind<ILocation>().WithId("Raft").To<RaftLocationController>().AsSingle();
        Container.Bind<ILocation>().WithId("BoatIsland").To<BoatLocationController>().AsSingle();
        Container.Bind<ILocation>().WithId("Temple").To<TempleLocationController>().AsSingle();
        Container.Bind<ILocation>().WithId("Islands").To<IslandsLocationController>().AsSingle();
        Container.Bind<RaftLocationController.Transitions>().AsSingle();
        // Location controllers are resolved by id as ILocation, so an id with no matching binding
        // would fail to resolve.
        Container.Bind<LocationFactory>().AsSingle();
        Container.Bind<LevelManager>().AsSingle();
        Container.Bind<AnalyticsManager>().AsSingle();
        Container.BindInstance(_splashView);
        Container.Bind<SplashGameManager>().AsSingle();

        // Map camera.
        Container.DeclareSignal<MapSignals.ZoomIn>();
        Container.DeclareSignal<MapSignals.ZoomOut>();
        Container.DeclareSignal<MapSignals.Misclick>();
        Container.BindInstance(_cameraPanel);
        Container.BindInstance(_director);
        // Binds the whole TimelineAsset array as one instance.
        Container.BindInstance(_timeLines);
        Container.BindInstance(_dummy);
        Container.BindInstance(_joys);
        Container.Bind<MapCameraManager>().AsSingle();

        // Island events and their rewards.
        Container.BindInstance(_eventPanel);
        Container.Bind<EventPanelManager.Transitions>().AsSingle();
        Container.Bind<EventPanelManager>().AsSingle();
        Container.BindInstance(_rewardView);
        Container.Bind<EventRewardManager>().AsSingle();
        Container.BindInstance(_eventsSettings);
        // Events, rewards and stacks all write into the same single PlayerManager's data.
        Container.Bind<MapEventsManager>().AsSingle();
        Container.BindInstance(_items);
        // StackContainer adds amounts to the player's Stacks by item uid, starting from 0 for a
        // uid not stored yet.
        Container.Bind<StackContainer>().AsSingle();
        Container.Bind<PaidAdvertise>().AsSingle();
        Container.Bind<ILocalization>().To<LocalizationManager>().AsSingle();
        Container.Bind<AnnounceManager.Transitions>().AsSingle();
        Container.Bind<AnnounceManager>().AsSingle();
        // Last of the island bindings; order within InstallBindings does not change what resolves,
        // because resolution happens later.
        Container.Bind<IslandsManager>().AsSingle();
    }
}
