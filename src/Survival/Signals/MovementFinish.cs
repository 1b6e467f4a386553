using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Signal fired when the player reaches the point it was sent to.
    /// </summary>
    public class MovementFinish : Signal<MovementFinish>
    {
    }
}
