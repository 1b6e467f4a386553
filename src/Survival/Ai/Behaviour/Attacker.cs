/*
 * Drives repeated melee attacks for an entity that also has IAttack and IEnemySeacher components.
 * While enabled it polls every _timeCheck seconds whether the found enemy is within _minDistance
 * and the brain allows attacking, and the Attacking setter starts or stops a repeating Attack
 * every _rate seconds. Each Attack plays the brain's animation and, after _attackDelay, fires the
 * Damage signal with this object's name and _damage.
 */
using System.Collections;
using Survival.Ai.Behaviour.Interfaces;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Behaviour
{
    /// <summary>
    /// Класс, обрабатывающий атаку любой сущности на сцене.
    /// </summary>
    [RequireComponent(typeof(IAttack))]
    [RequireComponent(typeof(IEnemySeacher))]
    public class Attacker:MonoBehaviour
    {
        [Inject] private Damage _damageSignal;
    
        private IEnemySeacher _enemySeacher;
        private IAttack       _brain;
        private bool          _attacking;
    
        [SerializeField]                                                        
        private float _rate = 1f;
        [SerializeField]
        private float _timeCheck = 0.1f;
        [SerializeField] 
        private float _minDistance = 2f;
        [SerializeField] 
        private int _damage = 1;
        [SerializeField]
        private float _attackDelay = 0.3f;
        
        /// <summary>
        /// Acts only on a change, so repeated polls with the same result neither restart nor
        /// duplicate the Attack schedule; _rate is read only when attacking starts.
        /// </summary>
        private bool Attacking
        {
            set
            {
                if (_attacking != value)
                {
                    _attacking = value;
                    if (_attacking)
                        InvokeRepeating(nameof(Attack), 0f, _rate);
                    else
                        CancelInvoke(nameof(Attack));
                }
            }
        }

        private float _sqrDistance;

        private void Awake()
        {
            _brain         = GetComponent<IAttack>();
            _enemySeacher  = GetComponent<IEnemySeacher>();
            // Squared once so polls compare against sqrMagnitude without a square root; the
            // default 2 gives 4.
            _sqrDistance = _minDistance * _minDistance;
        }

        private void OnEnable()
        {
            InvokeRepeating(nameof(CanAttack),0f, _timeCheck);
        }
    
        private void OnDisable()
        {
            // Cancels both the CanAttack poll and any repeating Attack; clearing the flag lets
            // the next enable start attacking again.
            CancelInvoke();
            _attacking = false;
        }

        private void CanAttack()
        {
            if (_enemySeacher.Enemy != null && _brain.CanAttack)
            {
                var sqr = (_enemySeacher.Enemy.transform.position - transform.position).sqrMagnitude;
                // Example: an enemy 1.5 units away gives 2.25, below 4, so attacking starts; at
                // exactly 2 units, 4 is not less than 4 and attacking stops.
                Attacking = _sqrDistance > sqr;
            }
            else
            {
                Attacking = false;
            }
        }

        private void Attack()
        {
            _brain.Attack();
            StartCoroutine(Hit());
        }

        /// <summary>
        /// Корутина, отвечающая за нанесения урона.
        /// </summary>
        /// <returns></returns>
        private IEnumerator Hit()
        {
            yield return new WaitForSeconds(_attackDelay);
            // Damage is dropped if attacking stopped during the delay, for example when the enemy
            // left range or OnDisable cleared the flag.
            if (_attacking)
                _damageSignal.Fire(name, _damage);
        }
    }
}
