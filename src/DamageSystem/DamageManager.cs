/*
 * Routes a damage request by the target object's tag: an object tagged "Enemy" is passed, with the
 * amount, to the DamageToMob signal, and no other tag is handled.
 */
using EnemyModule;
using Survival.Signals;
using UnityEngine;
using DamageSystem.Interfaces;
using Survival.Ai;

namespace DamageSystem
{
    public class DamageManager
    {
        private readonly EnemiesController _enemiesController;
        private readonly MobController _mobController;

        private readonly DamageToMob _damageToMob;

        public DamageManager(EnemiesController enemiesController, DamageToMob damageToMob)
        {
            _enemiesController = enemiesController;
            _damageToMob = damageToMob;
        }

        public void DoDamage(GameObject gameObject, float value)
        {
            // Matching is on the exact tag string, so a hit on an untagged or differently tagged
            // object changes nothing.
            switch (gameObject.tag)
            {
                case "Enemy":
                    _damageToMob.Fire(gameObject, value);
                    break;
            }
        }
    }
}
