/*
 * Implementers define their own responses to receiving a hit and to dying.
 */
namespace Survival.Ai.Behaviour.Interfaces
{
    public interface IMortal
    {
        void GetHit();
        void Die();
    }
}
