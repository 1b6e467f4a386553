// Stand-in for the Unity engine's GameObject.FindGameObjectWithTag and FindGameObjectsWithTag:
// the scene's active objects with the tag.
using System.Linq;

namespace UnityEngine
{
    public partial class GameObject
    {
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }
}
