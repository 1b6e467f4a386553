/*
 * Fixed numeric identifiers for local push notifications, and the interface for scheduling one
 * after a delay, repeatedly or at a given hour, and for cancelling one or all.
 */
namespace Push.Local
{
    public enum LocalPushIDs
    {
        First = 201,
        Second = 202,
        Third = 203,
        Fourth = 204,
        Fifth = 205,
        Sixth = 206
    }
    public interface ILocalPush {
        void SendPush(LocalPushIDs id, string title, string message, long delay);
        void SendRepeatPush(LocalPushIDs id, string title, string message, long startDelay, long repeatDelay);
        void SendPushInHour(LocalPushIDs id, string title, string message, int hour);
        void CancelPush(LocalPushIDs id);
        void CancelAllPush();
    }
}
