/*
 * Patrol state of an enemy. It drives the NavMeshAgent toward a target that starts at its own
 * position. Once timeToNewTarget seconds have passed, it tries every frame to pick a random ground
 * point within ten units that the agent can path to. The timer resets only when such a point is
 * found. The player entering its trigger switches the enemy to Attack.
 */
using UnityEngine;
using System;
using EnemyModule;

public class UnitPatrolState : AbstractEnemyState
{
    [SerializeField] float timeToNewTarget = 5f;

    const string clipNameWalk = "Walking 1";

    System.Random random;
    int layerMask;


    Vector3 target;
    float timer;

    public override EnemyState GetState()
    {
        return EnemyState.Patrol;
    }

    public override void Awake()
    {
        base.Awake();

        random = new System.Random();
        layerMask = LayerMask.GetMask("Ground");
    }

    public override void OnEnable()
    {
        base.OnEnable();
        Debug.Log("UnitPatrolState is Enable");

        agent.enabled = true;

        target = transform.position;
    }

    public override void OnDisable()
    {
        agent.enabled = false;

        base.OnDisable();
    }

    private void Update()
    {
        if (!enabled)
            return;

        timer += Time.deltaTime;        

        agent.SetDestination(target);

        // A failed pick leaves the timer past the limit, so another attempt is made on the next
        // frame.
        if (timer >= timeToNewTarget && SetNewTarget())
        {
            timer = 0;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag(TAG_PLAYER))
        {
            Transition(EnemyState.Attack);
        }
    }

    private bool GetNewPosition(out Vector3 point)
    {

        // Next excludes its upper bound, so each offset ranges from -10 to 9.
        var x = transform.position.x + random.Next(-10, 10);
        var z = transform.position.z + random.Next(-10, 10);

        var randomPoint = new Vector3(x, 400, z);

        // The ray starts at height 400 and reaches 1000 units down, to -600.
        bool isHit = Physics.Raycast(randomPoint, Vector3.down, out var hit, 1000,
            layerMask);

        // On a miss the point is zero, but the false result keeps SetNewTarget from using it.
        point = isHit ? hit.point : Vector3.zero;
        return isHit;
    }

    private bool SetNewTarget()
    {
        if (GetNewPosition(out var point))
        {
            var path = new UnityEngine.AI.NavMeshPath();

            // CalculatePath also returns true for a partial path, so a point the agent can only
            // get near may still become the target.
            if (agent.CalculatePath(point, path))
            {
                target = point;
                return true;
            }
        }

        return false;
    }
}
