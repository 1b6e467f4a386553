/*
 * Moves an object over the NavMesh and makes it an obstacle when idle: the NavMeshAgent is on only
 * while a path is computed or followed, otherwise the NavMeshObstacle is on. Go and Stop also set
 * the IMoveController's Move flag. Persecutor repeatedly sends the object to a point just short of
 * the found enemy.
 */
using Survival.Ai.Behaviour.Interfaces;
using UnityEngine;
using UnityEngine.AI;

namespace Survival.Ai.Behaviour
{
    /// <summary>
    /// Класс, отвечающий за передвижение объекта.
    /// </summary>
    [RequireComponent(typeof(NavMeshAgent))]
    [RequireComponent(typeof(NavMeshObstacle))]
    [RequireComponent(typeof(IMoveController))]
    public abstract class Mover:MonoBehaviour
    {
        protected NavMeshAgent _agent;
        private NavMeshObstacle _obstacle;
        protected IMoveController _brain;

        [SerializeField] 
        private float _speed = 1f;
    
        /// <summary>
        /// Switches off the active component before enabling the other, so agent and obstacle are
        /// not on together.
        /// </summary>
        private void SwitchNavMesh(bool move)
        {
            if (move)
            {
                _obstacle.enabled = false;
                _agent.enabled = true;
            }
            else
            {
                _agent.enabled = false;
			   _obstacle.enabled = true;
            }
        }

        protected void Awake()
        {
            _agent = GetComponent<NavMeshAgent>();
            _obstacle = GetComponent<NavMeshObstacle>();
            _brain = GetComponent<IMoveController>();
        }
    
        protected void OnEnable()
        {
            SwitchNavMesh(true);
            _agent.speed = _speed;
        }

        private void OnDisable()
        {
            CancelInvoke();

            // The agent is turned on first because Stop sets a destination through it; isOnNavMesh
            // skips objects not placed on the mesh. The object always ends as an obstacle.
            SwitchNavMesh(true);
            if(_agent.isOnNavMesh)
                Stop();
            SwitchNavMesh(false);
        }

        protected bool Go(Vector3 point)
        {
            SwitchNavMesh(true);
            // Only when a path exists are the destination set and Move raised; otherwise the agent
            // is switched off again and false is returned.
            var can = _agent.CalculatePath(point, new NavMeshPath());
            if (can)
            {
                _agent.SetDestination(point);
                _brain.Move = true;
            }

            SwitchNavMesh(can);
            return can;
        }

        protected void Stop()
        {
            // Targeting the current position halts the agent before it is switched off.
            _agent.SetDestination(transform.position);
            SwitchNavMesh(false);
            _brain.Move = false;
        }
    }

    /// <summary>
    /// Класс, отвечающий за преследование цели.
    /// </summary>
    [RequireComponent(typeof(IEnemySeacher))]
    public class Persecutor : Mover
    {
        private IEnemySeacher _enemySeacher;

        [SerializeField]
        private float _timeInterval = 0.5f;
        [SerializeField]
        private float _distance = 1f;

        private float _sqrDistance;

        private void Awake()
        {
            // Base Awake and OnEnable run first so the agent and brain are fetched and the speed
            // is set before Run begins.
            base.Awake();
            _enemySeacher = GetComponent<IEnemySeacher>();
            _sqrDistance = _distance * _distance;
        }

        private void OnEnable()
        {
            base.OnEnable();
            InvokeRepeating(nameof(Run),0, _timeInterval);
        }
        
        private void Run()
        {
            if (_enemySeacher.Enemy != null)
            {
                var position = _enemySeacher.Enemy.transform.position;
                var vector = position - transform.position;
                var sqr = vector.sqrMagnitude;
            
                if (_sqrDistance < sqr)
                {
                    // Example with _distance 1: self at (0,0,0) and enemy at (5,0,0) give sqr 25,
                    // above 1, so the target is (4,0,0), one unit short of the enemy; within one
                    // unit no new target is set.
                    var point = position - (vector.normalized * _distance);
                    Go(point);
                }
            }
        }
    }
}
