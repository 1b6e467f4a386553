/*
 * Lists the enemy behaviour states and the contract a state component meets: initialization with
 * callbacks and stats, requesting a transition, enable and disable hooks, and reporting its own
 * state.
 */
using System;
using UnityEngine;

namespace EnemyModule
{
    [System.Serializable]
    public enum EnemyState
    {
        Idle,
        Patrol,
        Walk,
        Run,
        Attack,
        Die
    }

    public interface IEnemyState
    {
        void Init(Action<EnemyState> transition, Action<float> attack, Action<GameObject> die, Enemy settings);
        void Transition(EnemyState state);

        void OnEnable();
        void OnDisable();

        EnemyState GetState();
    }
}
