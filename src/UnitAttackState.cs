/*
 * Attack state of an enemy. While enabled, it keeps the NavMeshAgent heading for the player's last
 * position, which the trigger refreshes while the player stays inside. Near the target, it counts
 * time and calls the attack callback with the enemy's damage every AttacRate seconds. The player
 * leaving the trigger switches the enemy to Patrol.
 */
using UnityEngine;
using Survival.Signals;
using EnemyModule;
using Zenject;

public class UnitAttackState : AbstractEnemyState
{
    [Inject]
    private Damage _damageSignal;

    private Vector3 target;

    private float _timer;

    public override EnemyState GetState()
    {
        return EnemyState.Attack;
    }

    public override void OnEnable()
    {
        base.OnEnable();        

        Debug.Log("UnitPatrolState is Enable");

        agent.enabled = true;

        // Until the trigger reports the player, the target is the enemy's own position.
        target = transform.position;

        _timer = 0f;
    }

    public override void OnDisable()
    {
        agent.enabled = false;

        base.OnDisable();
    }

    public void Update()
    {
        if (!enabled)
            return;

        agent.SetDestination(target);

        // Half a unit of slack widens the attack range: with a stopping distance of 1, attacks
        // start once the remaining distance is 1.5 or less.
        if (agent.remainingDistance - 0.5f <= agent.stoppingDistance)
        {
            _timer += Time.deltaTime;
            if (_timer >= settings.AttacRate)
            {
                _timer = 0F;
                Attack(settings.Damage);
            }
        }
    }

    private void OnTriggerStay(Collider c)
    {
        if (c.gameObject.CompareTag(TAG_PLAYER))
        {
            target = c.transform.position;
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.gameObject.CompareTag(TAG_PLAYER))
        {
            Transition(EnemyState.Patrol);
        }
    }

    private void Attack(float damage)
    {
        onAttack(damage);
    }
}
