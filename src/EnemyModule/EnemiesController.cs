/*
 * Owns the list of live enemy units and keeps their number steady. The constructor spawns the
 * initial group through the spawn manager and factory and initializes each unit's state switch
 * with the group's enemy type and two callbacks. When a unit reports its death, it is dropped from
 * the list and one replacement is spawned and initialized the same way. Damage a unit deals is
 * forwarded as a Damage signal carrying the enemy type's name.
 */
using System.Collections.Generic;
using System.Linq;
using SpawnSystem;
using UnityEngine;
using Enemy;
using Survival.Signals;

namespace EnemyModule
{
    public class EnemiesController
    {
        private readonly EnemyFactory _factory;
        private readonly EnemySpawnManager _spawnManager;
        private List<UnitStateSwitch> _enemies;
        private readonly EnemiesSettings _settings;

        private readonly Damage _damageSignal;

        public EnemiesController(EnemyFactory factory, EnemySpawnManager spawnManager, 
            EnemiesSettings settings, Damage damage)
        {
            _factory = factory;
            _spawnManager = spawnManager;
            _settings = settings;

            _enemies = new List<UnitStateSwitch>();

            _damageSignal = damage;

            Create();
        }

        public void Create()
        {
            var collection = _spawnManager.CreateCollection(_factory, _settings.SpawnSettings, _settings.EnemyGroup);

            for (var i = 0; i < collection.Count; i++)
            {
                var unit = collection[i].GetComponent<UnitStateSwitch>();
                _enemies.Add(unit);
                unit.Init(_settings.EnemyGroup.Type, OnPlayerDamage, OnDestroy);
            }
        }

        public void DoDamage(GameObject obj, float damage)
        {
            for (var i = 0; i < _enemies.Count; i++)
            {
                if (_enemies[i].gameObject == obj)
                {
                    _enemies[i].DoDamage(damage, OnDestroy);
                }
            }
        }

        private void OnDestroy(GameObject obj)
        {
            for (var i = 0; i < _enemies.Count; i++)
            {
                if (_enemies[i].gameObject == obj)
                {
                    _enemies.RemoveAt(i);
                }
            }

            // The replacement is spawned whether or not the reported object was found in the list.
            _enemies.Add(_spawnManager.CreateObject(_factory, _settings.SpawnSettings, _settings.EnemyGroup).GetComponent<UnitStateSwitch>());
            _enemies.Last().Init(_settings.EnemyGroup.Type, OnPlayerDamage, OnDestroy);
        }

        private void OnPlayerDamage(float damage)
        {
            // The int cast truncates toward zero, so a hit of 12.9 is signalled as 12.
            _damageSignal.Fire(_settings.EnemyGroup.Type.Name, (int)damage);
        }           
    }
}
