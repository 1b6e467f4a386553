// Stand-in for the Unity engine's CharacterController: an upright capsule's box bounds, moved by
// Move (no collision response).
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.up;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public override Bounds bounds => new Bounds(transform.position + center, new Vector3(radius * 2, height, radius * 2));

        public void Move(Vector3 motion) => transform.position += motion;
    }
}
