/*
 * Lets callers check whether an attack is currently possible, then trigger one.
 */
namespace Survival.Ai.Behaviour.Interfaces
{
    public interface IAttack
    {
        bool CanAttack { get; }

        void Attack();
    }
}
