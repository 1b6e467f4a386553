/*
 * Serializable configuration data: an asset pairing spawn settings with one enemy group, where a
 * group is a single enemy type (name, health, speed, damage, attack interval, prefab) plus a
 * maximum count.
 */
using Enemy;
using SpawnSystem;
using UnityEngine;

namespace EnemyModule
{
    [CreateAssetMenu(fileName = "EnemiesSettings", menuName = "EnemiesSettingsInstaller/EnemiesSettings")]
    public class EnemiesSettings : ScriptableObject
    {
        public SpawnSettings SpawnSettings;

        public EnemyGroup EnemyGroup;
    }

    [System.Serializable]
    public class Enemy
    {
        public string Name;
        public float HP;
        public float Speed;
        public float Damage;
        public float AttacRate;

        public GameObject prefab;
    }

    [System.Serializable]
    public class EnemyGroup
    {
        public Enemy Type;
        public int MaxAmount;
    }
}
