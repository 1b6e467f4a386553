// Stand-in for the Unity engine's Camera (main by the MainCamera tag, perspective
// ScreenPointToRay along the transform's forward) and Screen (size set by the host).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public static Camera main =>
            Engine.SceneComponents().OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        /// <summary>A ray from the camera through the pixel; the screen centre looks along forward.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var f = transform.forward;
            var right = new Vector3(f.z, 0, -f.x).normalized;
            if (right == Vector3.zero) right = new Vector3(1, 0, 0);
            var up = new Vector3(f.y * right.z - f.z * right.y, f.z * right.x - f.x * right.z, f.x * right.y - f.y * right.x);
            var half = (float)Math.Tan(fieldOfView * Math.PI / 360);
            var x = (position.x / Screen.width * 2 - 1) * half * Screen.width / Screen.height;
            var y = (position.y / Screen.height * 2 - 1) * half;
            return new Ray(transform.position, f + right * x + up * y);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
