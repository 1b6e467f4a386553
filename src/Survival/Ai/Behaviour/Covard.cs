/*
 * Polls every _timeInterval seconds while enabled and raises the IAlarm flag when the found enemy
 * comes within _distance.
 */
using Survival.Ai.Behaviour.Interfaces;
using UnityEngine;

namespace Survival.Ai.Behaviour
{
    /// <summary>
    /// Класс, отвечающий за "трусость" объекта.
    /// Объект переходит в состояние тревоги, когда враг приближается ближе заданного расстояния,
    /// и выходит из него, когда врага больше нет.
    /// </summary>
    [RequireComponent(typeof(IAlarm))]
    [RequireComponent(typeof(IEnemySeacher))]
    public class Covard:MonoBehaviour
    {
        private IEnemySeacher _enemySeacher;
        private IAlarm        _alarm;

        [SerializeField]
        private float _timeInterval = 0.5f;
        [SerializeField]
        private float _distance = 5f;

        private float _sqrDistance;

        protected void Awake()
        {
            // Squared up front; the default 5 gives 25, so an enemy 4 units away (16) raises the
            // alarm and one 6 units away (36) does not.
            _sqrDistance = _distance*_distance;
        
            _alarm         = GetComponent<IAlarm>();
            _enemySeacher  = GetComponent<IEnemySeacher>();
        }
    
        protected void OnEnable()
        {
            InvokeRepeating(nameof(CheckDanger),0, _timeInterval);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        private void CheckDanger()
        {
            if (_enemySeacher.Enemy != null)
            {
                var position = _enemySeacher.Enemy.transform.position;
                var vector = transform.position - position;
                var sqr = vector.sqrMagnitude;
            
                // Only raises the alarm: an enemy that is present but outside the distance leaves
                // the current value as it is, and only losing the enemy clears it.
                if(_sqrDistance > sqr)
                    _alarm.Alarm = true;
            }
            else if (_alarm.Alarm)
                _alarm.Alarm = false;
        }
    }
}
