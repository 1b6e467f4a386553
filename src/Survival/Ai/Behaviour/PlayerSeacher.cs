/*
 * Checks on a repeating timer whether the object named Player is within a set distance. If it is,
 * the player becomes the enemy on the sibling IEnemySeacher; otherwise the enemy is cleared.
 * Disabling cancels the timer and clears the enemy.
 */
using Survival.Ai.Behaviour.Interfaces;
using UnityEngine;

namespace Survival.Ai.Behaviour
{
    [RequireComponent(typeof(IEnemySeacher))]
    public class PlayerSeacher : MonoBehaviour
    {
        [SerializeField]
        private int _angryDistance = 5;
        [SerializeField]
        private float _timeCheck = 0.1f;

        private IEnemySeacher _brain;
        private Transform _player;
        private int _sqrDistance = 0;
        
        public void Start()
        {
            _brain = GetComponent<IEnemySeacher>();
            _player = GameObject.Find("Player").GetComponent<Transform>();

            // Squared distances avoid a square root: the default 5 gives 25, so the player counts
            // only when closer than 5 units.
            _sqrDistance = _angryDistance * _angryDistance;
        }

        private void Awake()
        {
            InvokeRepeating(nameof(WherePlayer), 0f, _timeCheck);
        }

        private void OnEnable()
        {
            Awake();
        }

        private void OnDisable()
        {
            CancelInvoke();
            _brain.Enemy = null;
        }

        private void WherePlayer()
        {
            _brain.Enemy = Vector3.SqrMagnitude(_player.position - transform.position) < _sqrDistance ? _player.gameObject : null;
        }
    }
}
