/*
 * Holds an enemy's state machine and health on one object. Init gathers every AbstractEnemyState
 * component on the object and passes each one the shared transition callback, the attack and death
 * callbacks and the stats. It then sets health to the type's HP and starts in Idle. A transition
 * disables every state and then enables the one whose GetState matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EnemyModule
{
    public class UnitStateSwitch : MonoBehaviour
    {
        private bool isInitialize = false;

        private Enemy setting;

        List<AbstractEnemyState> states = new List<AbstractEnemyState>();

        private float actualHp;

        public void Init(Enemy setting, System.Action<float> Attack, System.Action<GameObject> Die)
        {
            isInitialize = true;

            states = gameObject.GetComponents<AbstractEnemyState>().ToList();
            this.setting = setting;

            foreach (var state in states)
            {
                state.Init(Transition, Attack, Die, setting);
            }

            actualHp = setting.HP;

            Transition(EnemyState.Idle);
        }

        private void Transition(EnemyState nextState)
        {
            AbstractEnemyState state = states.Find(x => x.GetState() == nextState);

            foreach (var enemyState in states)
            {
                enemyState.enabled = false;
            }

            if (state != null)
            {
                state.enabled = true;
            }
            else
            {
                Debug.LogError("State " + nextState + " не найден на объекте ");
            }
        }

        public bool DoDamage(float damage, System.Action<GameObject> OnDestroy)
        {
            actualHp -= damage;
            // Zero counts as dead: with 30 HP, three hits of 10 leave exactly 0 and destroy the
            // unit.
            if (actualHp <= 0)
            {
                // The callback runs before Destroy, so the listener can still match the unit by
                // its object.
                OnDestroy(gameObject);
                Destroy(gameObject);
                return true;
            }
            return false;
        }
    }
}
