/*
 * Subscribes to DamageToMob on construction and applies each hit to the target's Mortal component.
 * When Damage returns false, it calls Die and passes itself, which gives Mortal access to Destroy.
 */
using Survival.Ai.Behaviour;
using Survival.Signals;
using UnityEngine;

namespace Survival.Ai
{
    public class MobController
    {
        private readonly DamageToMob _damage;

        public MobController(DamageToMob damageToMob)
        {
            _damage = damageToMob;
            _damage.Listen(OnDamageToMob);
        }

        private void OnDamageToMob(GameObject mob, float damage)
        {
            var mortal = mob.GetComponent<Mortal>();

            var isAlive = mortal.Damage(damage);
            if (isAlive == false)
            {
                mortal.Die(this);
            }
        }

        public void Destroy(GameObject mob)
        {
            Object.Destroy(mob);
        }
    }
}
