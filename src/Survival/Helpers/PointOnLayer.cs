/*
 * Finds the surface height at (x, z) on a layer by casting a ray down from maxHeight for twice
 * that distance, and returns null on a miss.
 */
using UnityEngine;

namespace Survival.Helpers
{
    public static class PointOnLayer
    {
        public static Vector3? Get(float x, float z, int maxHeight, string layer)
        {
            var mask = LayerMask.GetMask(layer);
            var pos = new Vector3(x, maxHeight, z);
            if (Physics.Raycast(pos, Vector3.down, out var hit, maxHeight * 2, mask))
            {
                return hit.point;
            }

            return null;
        }
    }
}
