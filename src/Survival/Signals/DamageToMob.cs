/*
 * Zenject signal carrying a target game object and a damage amount.
 */
using UnityEngine;
using Zenject;

namespace Survival.Signals
{
    public class DamageToMob : Signal<GameObject, float, DamageToMob>
    {
    }
}
