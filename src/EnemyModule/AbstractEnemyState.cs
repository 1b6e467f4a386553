/*
 * Base for the per-state components of an enemy. Each state caches its Animator and NavMeshAgent
 * in Awake. Through Init it then receives the enemy's stats and three callbacks: one to request a
 * state change, one to report damage dealt to the player and one to report its own death.
 * UnitStateSwitch calls Init on every state on the object and leaves at most one enabled;
 * subclasses identify themselves through GetState.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace EnemyModule
{
    public abstract class AbstractEnemyState : MonoBehaviour, IEnemyState
    {
        protected Action<EnemyState> transition;
        protected Action<float> onAttack;
        protected Action<GameObject> onDie;

        protected Enemy settings;
        protected bool isInitialize;        

        protected Animator animator;
        protected NavMeshAgent agent;

        protected const string TAG_PLAYER = "Player";

        public abstract EnemyState GetState();

        public virtual void Awake()
        {
            Debug.Log("UnitPatrolState Awake");

            animator = gameObject.GetComponent<Animator>();
            agent = gameObject.GetComponent<NavMeshAgent>();           
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Init(Action<EnemyState> transition, Action<float> onAttack, Action<GameObject> onDie, Enemy settings)
        {
            this.transition = transition;
            this.settings = settings;

            this.onAttack = onAttack;
            this.onDie = onDie;
            
            isInitialize = true;
        }

        public virtual void Transition(EnemyState state)
        {
            // The callback stays null until Init has run, so a state that was never initialized
            // drops transition requests without error.
            if (transition != null)
                transition(state);
        }
    }
}
