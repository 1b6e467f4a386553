/*
 * Registers services in the Zenject container: SignalManager first, then single AdvertiseManager
 * and AnalyticsController instances bound to themselves and their interfaces, plus Video and
 * Interstitial AutoPreload flags injected only into AdvertiseManager.
 */
using Advertising;
using Advertising.Enums;
using Analytics;
using Zenject;

public class AdvertiseInstaller : MonoInstaller
{
	#region Methods

	public override void InstallBindings()
	{
		InstallSignals();

		Container
			.BindInterfacesAndSelfTo<AdvertiseManager>()
			.AsSingle();

		Container
			.BindInstance(AutoPreload.Video | AutoPreload.Interstitial)
			.WhenInjectedInto<AdvertiseManager>();
		
		Container
			.BindInterfacesAndSelfTo<AnalyticsController>()
			.AsSingle();
	}
    
	private void InstallSignals()
	{
		Container
			.Bind<SignalManager>()
			.AsSingle();
	}

	#endregion
}
