// Stand-in for the Unity engine's Input: touches, mouse button release and mouse position, set by
// the host for one frame (touches and releases clear at the end of the frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly List<Touch> frameTouches = new List<Touch>();
        private static readonly HashSet<int> buttonsUp = new HashSet<int>();

        public static Touch[] touches => frameTouches.ToArray();
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);

        /// <summary>Host-only: a touch for the next frame.</summary>
        public static void AddTouch(Vector2 position, TouchPhase phase = TouchPhase.Began) =>
            frameTouches.Add(new Touch { position = position, phase = phase });

        /// <summary>Host-only: the mouse button released at the position in the next frame.</summary>
        public static void ReleaseMouseButton(int button, Vector3 position)
        {
            mousePosition = position;
            buttonsUp.Add(button);
        }

        internal static void EndFrame()
        {
            frameTouches.Clear();
            buttonsUp.Clear();
        }
    }
}
