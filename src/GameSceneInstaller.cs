using Survival.Controllers;
using Survival.Harvest;
using Survival.Signals;
using Things.Models;
using UnityEngine;
using Zenject;

/// <summary>
/// Signals and services of the game scene, beside the enemies' installers.
/// </summary>
public class GameSceneInstaller : MonoInstaller<GameSceneInstaller>
{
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
        Container.BindInterfacesAndSelfTo<ResourseMarkerFabric>().AsSingle();
    }
}
