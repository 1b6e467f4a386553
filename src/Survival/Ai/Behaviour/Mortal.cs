using System.Collections;
using Survival.Ai.Behaviour.Interfaces;
using UnityEngine;

namespace Survival.Ai.Behaviour
{
    /// <summary>
    /// Класс, отвечающий за уничтожение врага.
    /// </summary>
    [RequireComponent(typeof(IMortal))]
    public class Mortal:MonoBehaviour
    {
        private IMortal _brain;

        [SerializeField] 
        private float _health = 1000;
        [SerializeField] 
        private float _timeForDying = 1f;

        private void Awake()
        {
            _brain = GetComponent<IMortal>();
        }

        /// <summary>
        /// Метод, позволющий объекту получить урон.
        /// </summary>
        /// <param name="damage"></param>
        /// <returns></returns>
        public bool Damage(float damage)
        {
            // A disabled component takes no damage and returns false.
            if (enabled)
            {
                _health -= damage;
                // GetHit is called before the health check, so the lethal hit also triggers it.
                _brain.GetHit();
                // Returns true while health stays above zero. Example: 1000 health and 1000 damage
                // reaches 0, calls Die and returns false. Later hits while enabled call Die again.
                if(_health > 0)
                    return true;
                _brain.Die();
            }

            return false;
        }

        public void Die(MobController controller)
        {
            StartCoroutine(WaitForDeath(controller));
        }
    
        /// <summary>
        /// Корутина, отвечающая за уничтожение объекта по завершению анимации.
        /// </summary>
        /// <param name="controller">Контроллер объекта</param>
        /// <returns></returns>
        public IEnumerator WaitForDeath(MobController controller)
        {
            // Waits so the death animation can play before the controller removes the object.
            yield return new WaitForSeconds(_timeForDying);
            controller.Destroy(gameObject);
        }
    }
	
}
