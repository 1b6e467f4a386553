// Stand-in for the Unity engine's Sprite and SpriteRenderer: the sprite asset by name and the
// renderer's sprite, size and draw mode.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public enum SpriteDrawMode
    {
        Simple
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteDrawMode drawMode { get; set; }
    }
}
