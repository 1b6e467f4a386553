/*
 * Zombie version of the same animator-driven brain, where setting Enemy also sets Alarm, so
 * finding or losing a target switches the animator's Alarm bool. Each frame Update maps the
 * animator's current state to which of the walking and pursuing Mover components runs and whether
 * attacking is allowed. A Pause signal halts both movers and the Attacker until unpaused.
 */
using System;
using Survival.Ai.Behaviour.Interfaces;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Behaviour
{
    /// <summary>
    /// Класс, объединяющий и обрабатывающий различные компоненты Ai зомби.
    /// </summary>
    public class ZombieBrain : MonoBehaviour, IAttack,IEnemySeacher, IMortal, IMoveController
    {
        private Animator _animator;

        private bool _alarm;
        private GameObject _enemy;
        [SerializeField]private Mover _walker;
        [SerializeField]private Mover _persecutor;
        private Attacker _attaker;
        private int _state;

        [Inject]private Pause _onPause;
        private bool _pause;
    
        public bool Move {
            get => _animator.GetBool("Move");
            set => _animator.SetBool("Move", value);
        }
    
        /// <summary>
        /// Write-only; the value reaches the animator only when it changes, and Idle uses the
        /// stored _alarm to pick the mover.
        /// </summary>
        public bool Alarm
        {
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
            // No GetHit trigger after death, once Alive has been cleared.
            if(_animator.GetBool("Alive"))
                _animator.SetTrigger("GetHit");
        }

        public void Die()
        {
            // Die changes only the collider and animator; Update disables the movers and attacking
            // once the animator reaches the Death state.
            Destroy(GetComponent<Collider>());
            _animator.SetBool("Alive", false);
        }
        
        public GameObject Enemy
        {
            get => _enemy;
            set
            {
                _enemy = value;
                // Example: assigning a target sets Alarm true, so the next Idle state enables
                // _persecutor; assigning null switches Idle back to _walker.
                Alarm = _enemy != null;
            }
        }

        private void Awake()
        {
            _animator  = transform.GetChild(0).GetComponent<Animator>();
        
            _attaker = GetComponent<Attacker>();
        
            if (_animator == null)
                throw new NullReferenceException(gameObject.name +" can't find self animator controller!");

            // Attacking is allowed from the start until Death or Get hit clears it.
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
            _persecutor.enabled = false;
            _attaker.enabled = !pause;
            // Zero forces the next unpaused Update to reapply the current state instead of
            // skipping it as unchanged.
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
            // State handling runs only when this hash differs from the stored one, not on every
            // frame.
            if(_state == state.GetHashCode())
                return;
            _state = state.GetHashCode();
            
            if (state.IsName("Death"))
            {
                _walker.enabled = false;
                _persecutor.enabled = false;
                CanAttack = false;
                return;
            }
            if (state.IsName("Get hit"))
            {
                _walker.enabled = false;
                _persecutor.enabled = false;
                CanAttack = false;
                return;
            }
            // During Attack both movers stay off and CanAttack keeps its value.
            if (state.IsName("Attack"))
            {
                _walker.enabled = false;
                _persecutor.enabled = false;
                return;
            }
            if (state.IsName("Idle"))
            {
                _walker.enabled = !_alarm;
                _persecutor.enabled = _alarm;
                CanAttack = true;
                return;
            }
            // Run enables pursuit even when Alarm is false.
            if (state.IsName("Run"))
            {
                _walker.enabled = false;
                _persecutor.enabled = true;
                return;
            }
        }
    }
}
