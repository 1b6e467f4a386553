/*
 * Central dog component: it implements the alarm, attack, enemy, death and move interfaces by
 * reading and writing parameters of the Animator on its first child. Each frame it turns the
 * walking and running Mover components and the attack permission on or off to match the animator's
 * current state. A Pause signal stops both movers and the Attacker until unpaused, after which the
 * state is reapplied.
 */
using System;
using Survival.Ai.Behaviour.Interfaces;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Behaviour
{
    /// <summary>
    /// Класс, объединяющий и обрабатывающий различные компоненты Ai собаки.
    /// </summary>
    public class DogBrain : MonoBehaviour, IAlarm, IAttack,IEnemySeacher, IMortal, IMoveController
    {
        protected Animator _animator;

        protected bool _alarm;
        private GameObject _enemy;
        [SerializeField]private Mover _walker;
        [SerializeField]private Mover _runer;
        private Attacker _attaker;
        private int _state;

        [Inject]private Pause _onPause;
        private bool _pause;
    
        /// <summary>
        /// Backed directly by the animator's Move bool, which Mover sets through IMoveController.
        /// </summary>
        public bool Move {
            get => _animator.GetBool("Move");
            set => _animator.SetBool("Move", value);
        }
    
        /// <summary>
        /// Writes to the animator only when the value changes; Idle reads _alarm to choose between
        /// walker and runner.
        /// </summary>
        public bool Alarm
        {
            get => _alarm;
            set
            {
                if (value != _alarm)
                {
                    _alarm = value;
                    _animator.SetBool("Alarm", _alarm);
                }
            }
        }

        public bool CanAttack { get; private set; }

        public void Attack()
        {
            _animator.SetTrigger("Hit");
        }

        public void GetHit()
        {
            // The hit reaction is skipped once Alive is false, so a dead dog does not start GetHit
            // again.
            if(_animator.GetBool("Alive"))
                _animator.SetTrigger("GetHit");
        }

        public void Die()
        {
            // Die changes only the collider and animator; Update disables the movers and attacking
            // once the animator enters Death.
            Destroy(GetComponent<Collider>());
            _animator.SetBool("Alive", false);
        }
        
        public GameObject Enemy
        {
            get => _enemy;
            set => _enemy = value;
        }

        private void Awake()
        {
            _animator  = transform.GetChild(0).GetComponent<Animator>();
        
            _attaker = GetComponent<Attacker>();
        
            // Thrown from Awake when the first child has no Animator, since most members depend on
            // it.
            if (_animator == null)
                throw new NullReferenceException(gameObject.name +" can't find self animator controller!");

            // Attacking starts allowed; Death and Get hit clear it and Idle sets it again.
            CanAttack = true;
        }

        private void OnEnable()
        {
            _onPause.Listen(OnPause);
        }

        private void OnPause(bool pause)
        {
            _pause = pause;
            // Both movers stop; on resume Update enables the one the animator's state asks for.
            _walker.enabled = false;
            _runer.enabled = false;
            _attaker.enabled = !pause;
            // Resetting _state means the first Update after resume does not match the stored hash
            // and re-enables the right mover.
            _state = 0;
        }

        private void OnDisable()
        {
            _onPause.Unlisten(OnPause);
        }

        private void Update()
        {
            if(_pause)
                return;
            
            var state = _animator.GetCurrentAnimatorStateInfo(0);
            // The switch below runs only on frames where this hash differs from the last one
            // stored.
            var hash = state.GetHashCode();
            
            if(_state == hash)
                return;
            _state = hash;
            
            if (state.IsName("Death"))
            {
                _walker.enabled = false;
                _runer.enabled = false;
                CanAttack = false;
                return;
            }
            if (state.IsName("Get hit"))
            {
                _walker.enabled = false;
                _runer.enabled = false;
                CanAttack = false;
                return;
            }
            // Attack stops both movers but leaves CanAttack as it is.
            if (state.IsName("Attack"))
            {
                _walker.enabled = false;
                _runer.enabled = false;
                return;
            }
            if (state.IsName("Idle"))
            {
                // In Idle the dog walks when calm and runs when alarmed.
                _walker.enabled = !_alarm;
                _runer.enabled = _alarm;
                CanAttack = true;
                return;
            }
            if (state.IsName("Run"))
            {
                _walker.enabled = false;
                _runer.enabled = true;
                return;
            }
        }
    }
}
