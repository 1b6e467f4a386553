using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Signal that pauses (true) or resumes (false) the game.
    /// </summary>
    public class Pause : Signal<bool, Pause>
    {
    }
}
