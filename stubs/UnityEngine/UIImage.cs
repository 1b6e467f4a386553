// Stand-in for Unity's UI Image (UnityEngine.UI): a view's image; no members are called.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
    }
}
