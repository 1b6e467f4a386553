using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Signal carrying the attacker's name and the whole damage dealt to the player.
    /// </summary>
    public class Damage : Signal<string, int, Damage>
    {
    }
}
