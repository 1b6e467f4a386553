using Survival.Components;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Signal carrying the resource the player can pick up now, or null for none.
    /// </summary>
    public class CanPickup : Signal<PickableComponent, CanPickup>
    {
    }
}
