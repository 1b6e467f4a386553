using Survival.Components;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Signal carrying the resource the player picks up.
    /// </summary>
    public class DoPickup : Signal<PickableComponent, DoPickup>
    {
    }
}
