// Stand-in for the Unity engine's Physics.SphereCast against the box colliders.
using System.Linq;

namespace UnityEngine
{
    public static partial class Physics
    {
        /// <summary>
        /// The nearest box the swept sphere touches, taking each box grown by the radius; boxes the
        /// sphere overlaps at the start are not hit, as in the engine.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var best = float.MaxValue;
            foreach (var collider in Active().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var b = collider.bounds;
                var grown = new Bounds(b.center, b.size + Vector3.one * (2 * radius));
                if (!grown.IntersectRay(ray, out var distance) || distance <= 0 || distance > maxDistance || distance >= best) continue;
                best = distance;
                var c = ray.GetPoint(distance);
                var point = new Vector3(System.Math.Clamp(c.x, b.min.x, b.max.x), System.Math.Clamp(c.y, b.min.y, b.max.y), System.Math.Clamp(c.z, b.min.z, b.max.z));
                hitInfo = new RaycastHit { point = point, distance = distance, collider = collider };
            }
            return hitInfo.collider != null;
        }
    }
}
