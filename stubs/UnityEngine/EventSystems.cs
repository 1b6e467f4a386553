// Stand-in for the Unity engine's UI event system: the host's tap on an object is sent to its
// click handlers.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public static class EventSystem
    {
        /// <summary>The host taps the object: its active click handlers get the click.</summary>
        public static void Click(GameObject target)
        {
            if (!target.activeInHierarchy) return;
            foreach (var handler in target.GetComponents<IPointerClickHandler>().Where(h => ((Behaviour)h).enabled))
                handler.OnPointerClick(new PointerEventData());
        }
    }
}
