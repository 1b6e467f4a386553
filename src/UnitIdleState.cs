using UnityEngine;
using System.Collections;
using EnemyModule;

    /// <summary>
    /// Entry state: removes units spawned off the NavMesh, otherwise goes straight to patrol.
    /// </summary>
    public class UnitIdleState : AbstractEnemyState
    {    
        public override EnemyState GetState()
        {
            return EnemyState.Idle;
        }

        public override void OnEnable()
        {
            if (!agent.isOnNavMesh)
            {
                // onDie runs before Destroy so the controller can still find the unit by its
                // object.
                onDie(gameObject);
                Destroy(gameObject);
                return;
            }
            Transition(EnemyState.Patrol);
        }

        private IEnumerator Patrol(int time)
        {
            yield return new WaitForSeconds(time);
            Transition(EnemyState.Patrol);
        }
    }
