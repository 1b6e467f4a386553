/*
 * Contract for a single Boolean Move flag that callers can both read and set.
 */
namespace Survival.Ai.Behaviour.Interfaces
{
    public interface IMoveController
    {
        bool Move { get; set; }
    }
}
