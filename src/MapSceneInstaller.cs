using Acme.Cloud.DataService;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Survival.Controllers;
using Survival.Signals;
using Survival.Views.UIView;
using Survival.Windows;
using UnityEngine;
using Zenject;

/// <summary>
/// The map scene, the first scene of the game: its windows, signals and services.
/// </summary>
public class MapSceneInstaller : MonoInstaller<MapSceneInstaller>
{
    [SerializeField] private string _dataFolder;
    [SerializeField] private UIPrivacyUpdateView _privacyUpdateView;

    public override void InstallBindings()
    {
        Container.DeclareSignal<Pause>();
        Container.DeclareSignal<OnBack>();
        Container.Bind<WindowsController>().AsSingle();

        // The data folder is bound only for the data service.
        Container.BindInstance(_dataFolder).WhenInjectedInto<LocalDataService>();
        Container.Bind<IDataService>().To<LocalDataService>().AsSingle();
        Container.Bind<PlayerManager>().AsSingle();

        // The privacy window opens at start (Initialize) when its rule says so.
        Container.BindInstance(_privacyUpdateView);
        Container.BindInterfacesAndSelfTo<PrivacyUpdateManager>().AsSingle();
        Container.Bind<PrivacyUpdateManager.Transitions>().AsSingle();
    }
}
