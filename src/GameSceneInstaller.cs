using Survival.Signals;
using Zenject;

/// <summary>
/// Signals and services of the game scene, beside the enemies' installers.
/// </summary>
public class GameSceneInstaller : MonoInstaller<GameSceneInstaller>
{
    public override void InstallBindings()
    {
        Container.DeclareSignal<Damage>();
        Container.DeclareSignal<DamageToMob>();
        Container.DeclareSignal<Pause>();
    }
}
