// Stand-in for the maker's Acme.Joys joystick player (not to be had): the scene's object, with no
// members the game calls.
namespace Acme.Joys
{
    public class JoysPlayer : UnityEngine.MonoBehaviour
    {
    }
}
