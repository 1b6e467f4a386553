/*
 * Holds a settable Unity GameObject reference for the enemy; as a reference, it may be null.
 */
using UnityEngine;

namespace Survival.Ai.Behaviour.Interfaces
{
    public interface IEnemySeacher
    {
        GameObject Enemy
        {
            get;
            set;
        }
    }
}
