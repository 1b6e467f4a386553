// Stand-in for the Unity engine's navigation (UnityEngine.AI): the walkable surface is the top of
// the scene's colliders on the "Ground" layer; an agent walks straight at its speed over it.
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshPath
    {
    }

    public class NavMeshObstacle : Behaviour
    {
    }

    public class NavMeshAgent : Behaviour
    {
        private const float Snap = 1f;
        private bool _hasDestination;
        private Vector3 _destination;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }

        public bool isOnNavMesh => isActiveAndEnabled && Surface(transform.position).HasValue;

        public Vector3 destination => _hasDestination ? _destination : transform.position;

        public float remainingDistance => Flat(destination - transform.position).magnitude;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            _destination = target;
            _hasDestination = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return isOnNavMesh && Surface(targetPosition).HasValue;
        }

        /// <summary>Height of the ground's top under the point, when the point is on or near it.</summary>
        internal static float? Surface(Vector3 point)
        {
            var ground = 1 << LayerMask.NameToLayer("Ground");
            foreach (var collider in Physics.Active().Where(c => (ground & 1 << c.gameObject.layer) != 0))
            {
                var b = collider.bounds;
                if (point.x >= b.min.x && point.x <= b.max.x && point.z >= b.min.z && point.z <= b.max.z &&
                    Mathf.Abs(point.y - b.max.y) <= Snap)
                    return b.max.y;
            }
            return null;
        }

        private static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        internal static void StepAll(float deltaTime)
        {
            foreach (var agent in Engine.SceneComponents().OfType<NavMeshAgent>().Where(a => a.awoken && a.isOnNavMesh && a._hasDestination))
            {
                var offset = Flat(agent._destination - agent.transform.position);
                var travel = Mathf.Min(offset.magnitude - agent.stoppingDistance, agent.speed * deltaTime);
                if (travel <= 0) continue;
                var next = agent.transform.position + offset.normalized * travel;
                var height = Surface(next);
                if (height.HasValue) agent.transform.position = new Vector3(next.x, height.Value, next.z);
            }
        }
    }
}
