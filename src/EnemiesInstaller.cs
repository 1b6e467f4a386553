/*
 * Registers the enemy spawn manager, damage manager, enemies controller, enemy factory and mob
 * controller in Zenject, one shared instance each and also under their interfaces.
 */
using Enemy;
using EnemyModule;
using Survival.Ai;
using SpawnSystem;
using Zenject;
using DamageSystem;

public class EnemiesInstaller : MonoInstaller<EnemiesInstaller>
{
    public override void InstallBindings()
    {     
        Container.BindInterfacesAndSelfTo<EnemySpawnManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<DamageManager>().AsSingle();
        // NonLazy builds these two at install time, so the first enemies spawn and the damage
        // listener subscribes even if nothing requests them.
        Container.BindInterfacesAndSelfTo<EnemiesController>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<EnemyFactory>().AsSingle();
        Container.BindInterfacesAndSelfTo<MobController>().AsSingle().NonLazy();
    }
}
