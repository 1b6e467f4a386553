/*
 * Contract for a single alarm flag that callers can both read and set.
 */
namespace Survival.Ai.Behaviour.Interfaces
{
    public interface IAlarm
    {
        bool Alarm { get; set; }
    }
}
