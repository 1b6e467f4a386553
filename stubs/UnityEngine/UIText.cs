// Stand-in for the Unity engine's UI components the map's views hold: Text and ScrollRect.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }

    public class ScrollRect : Behaviour
    {
    }
}
