/*
 * Declares the damage, death and timed health-restore callbacks of a damageable object.
 */
using System;

namespace DamageSystem.Interfaces
{
    public interface IDamage
    {
        void OnDamage();
        void OnDie();
        void RestoreHP(float timeForRestoreToFull, Action restore);
    }
}
