/*
 * A ScriptableObject installer that binds the EnemiesSettings asset set in the inspector into the
 * Zenject container, where EnemiesController receives it as a constructor argument.
 */
using EnemyModule;
using Zenject;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemiesSettingsInstaller", menuName = "EnemiesSettingsInstaller/EnemiesSettingsInstaller")]
public class EnemiesSettingsInstaller : ScriptableObjectInstaller<EnemiesSettingsInstaller>
{
    [SerializeField] EnemiesSettings _enemySettings;

    public override void InstallBindings()
    {
        Debug.Log("Install");
        Container.BindInstance(_enemySettings); 
    }
}
