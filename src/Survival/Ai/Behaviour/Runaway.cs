/*
 * Flees from whatever enemy the sibling IEnemySeacher reports. At each interval it passes Go a
 * point mirrored away from that enemy through its own position, and it does nothing while no enemy
 * is set.
 */
using Survival.Ai.Behaviour.Interfaces;
using UnityEngine;

namespace Survival.Ai.Behaviour
{
    [RequireComponent(typeof(IEnemySeacher))]
    public class Runaway : Mover
    {
        [SerializeField]
        private float _timeInterval = 0.5f;

        private IEnemySeacher _enemySeacher;

        private void Awake()
        {
            base.Awake();
            _enemySeacher = GetComponent<IEnemySeacher>();
        }

        private void OnEnable()
        {
            base.OnEnable();
            InvokeRepeating(nameof(Run), 0f, _timeInterval);
        }

        private void Run()
        {
            if (_enemySeacher.Enemy != null)
            {
                var target = _enemySeacher.Enemy.transform.position;
                var directionToTarget = transform.position - target;
                // The target lies as far beyond the mob as the enemy is from it: mob at (0,0,0)
                // and enemy at (3,0,4) give (-3,0,-4).
                var newPosition = transform.position + directionToTarget;

                Go(newPosition);
            }
        }
    }
}
