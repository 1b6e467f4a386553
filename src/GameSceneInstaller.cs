/*
 * Binds the game scene's signals, movement controller, item list and resource marker factory. It
 * also binds the window controller, the exit popup and its manager, and the player data they
 * share. Data flows from the serialized folder into LocalDataService, then into the single
 * PlayerManager that the exit popup saves.
 */
using Acme.Cloud.DataService;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Survival.Controllers;
using Survival.Harvest;
using Survival.Signals;
using Survival.Views.UIView;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using Zenject;

/// <summary>
/// Signals and services of the game scene, beside the enemies' installers.
/// </summary>
public class GameSceneInstaller : MonoInstaller<GameSceneInstaller>
{
    /// <summary>
    /// Used only through the binding restricted to LocalDataService below.
    /// </summary>
    [SerializeField] private string _dataFolder;
    [SerializeField] private UIExitFromGameView _exitFromGameView;
    [SerializeField] private MovementController _movementController;
    [SerializeField] private Items _items;

    public override void InstallBindings()
    {
        Container.DeclareSignal<Damage>();
        Container.DeclareSignal<DamageToMob>();
        Container.DeclareSignal<Pause>();
        Container.DeclareSignal<MovementFinish>();
        Container.DeclareSignal<DoPickup>();
        Container.DeclareSignal<CanPickup>();
        Container.BindInstance(_movementController);
        Container.BindInstance(_items);
        // Binds the factory as itself and as each of its interfaces, so Zenject hooks such as
        // IInitializable apply to it.
        Container.BindInterfacesAndSelfTo<ResourseMarkerFabric>().AsSingle();

        // The windows, and the player's data that the exit popup saves.
        Container.DeclareSignal<OnBack>();
        Container.Bind<WindowsController>().AsSingle();
        Container.BindInstance(_dataFolder).WhenInjectedInto<LocalDataService>();
        Container.Bind<IDataService>().To<LocalDataService>().AsSingle();
        Container.Bind<PlayerManager>().AsSingle();
        Container.BindInstance(_exitFromGameView);
        // AsSingle means one ExitFromGameManager per scene container, created when first resolved.
        Container.Bind<ExitFromGameManager>().AsSingle();
    }
}
