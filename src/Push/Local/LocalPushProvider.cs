using Extentons.Bridge;
using UnityEngine;

namespace Push.Local
{
    /// <summary>
    /// Класс реализации механика отправки локальных пушей на Android
    /// </summary>
    public class LocalPushAndroidProvider : ILocalPush 
    {        
        /// <summary>
        /// CancelAllPush stops ID_COUNT ids from LocalPushIDs.First on (201 through 206).
        /// </summary>
        private const int ID_COUNT = 6;

        private readonly INativeBridge _bridge;
        
        public LocalPushAndroidProvider()
        {
            // All calls reach a static native class by method name. Renaming that class or its
            // methods on the native side breaks these calls without a compile error.
            _bridge = new AndroidStaticBridge("sdk.push.local.PushManager");
        }

        /// <summary>
        /// Отправка уведомления с интервалом отправки
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        /// <param name="title">Заголовок уведомления</param>
        /// <param name="message">Тело уведомления</param>
        /// <param name="delay">Интервал отправки</param>
        public void SendPush(LocalPushIDs id, string title, string message, long delay)
        {
            // The argument order must match the native signature: id as int, delay, title,
            // message.
            _bridge.Invoke("StartPush", (int)id, delay, title, message);
        }

        /// <summary>
        /// Отправка уведомления с постоянным интервалом отправки
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        /// <param name="title">Заголовок уведомления</param>
        /// <param name="message">Тело уведомления</param>
        /// <param name="startDelay">Интервал первой отправки уведомления</param>
        /// <param name="repeatDelay">Интервал последующих отправок уведомлений</param>
        public void SendRepeatPush(LocalPushIDs id, string title, string message, long startDelay, long repeatDelay)
        {
            // The argument order must match the native signature: id as int, startDelay,
            // repeatDelay, title, message.
            _bridge.Invoke("StartRepeatPush", (int)id, startDelay, repeatDelay, title, message);
        }

        /// <summary>
        /// Отправка уведомления в определенное время
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        /// <param name="title">Заголовок уведомления</param>
        /// <param name="message">Тело уведомления</param>
        /// <param name="hour">Время отправки уведомления</param>
        public void SendPushInHour(LocalPushIDs id, string title, string message, int hour)
        {
            // Unlike SendPush, the time here is an int hour rather than a long delay.
            _bridge.Invoke("StartPushInTime", (int)id, hour, title, message);
        }

        /// <summary>
        /// Отмена отправки уведомления
        /// </summary>
        /// <param name="id"></param>
        public void CancelPush(LocalPushIDs id)
        {
            _bridge.Invoke("StopPush", (int)id);
        }
        
        /// <summary>
        /// Отмена всех отправленных уведомлений
        /// </summary>
        public void CancelAllPush()
        {
            for (var i = (int)LocalPushIDs.First; i < (int)LocalPushIDs.First + ID_COUNT; i++)
            {
                _bridge.Invoke("StopPush", i);
            }
        }
    }

    /// <summary>
    /// Класс реализации механика отправки локальных пушей на iOS
    /// </summary>
    public class LocalPushIOSPovider : ILocalPush 
    {
        public LocalPushIOSPovider()
        {
            ;
        }

        /// <summary>
        /// Отправка уведомления с интервалом отправки
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        /// <param name="title">Заголовок уведомления</param>
        /// <param name="message">Тело уведомления</param>
        /// <param name="delay">Интервал отправки</param>
        public void SendPush(LocalPushIDs id, string title, string message, long delay)
        {
            ;
        }

        /// <summary>
        /// Отправка уведомления с постоянным интервалом отправки
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        /// <param name="title">Заголовок уведомления</param>
        /// <param name="message">Тело уведомления</param>
        /// <param name="startDelay">Интервал первой отправки уведомления</param>
        /// <param name="repeatDelay">Интервал последующих отправок уведомлений</param>
        public void SendRepeatPush(LocalPushIDs id, string title, string message, long startDelay, long repeatDelay)
        {
            Debug.LogError("This method is not implemented. We are deeply sorry... Sorry...");
        }

        /// <summary>
        /// Отправка уведомления в определенное время
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        /// <param name="title">Заголовок уведомления</param>
        /// <param name="message">Тело уведомления</param>
        /// <param name="hour">Время отправки уведомления</param>
        public void SendPushInHour(LocalPushIDs id, string title, string message, int hour)
        {
            ;
        }

        /// <summary>
        /// Отмена отправки уведомления
        /// </summary>
        /// <param name="id"></param>
        public void CancelPush(LocalPushIDs id)
        {
            ;
        }
        
        /// <summary>
        /// Отмена всех отправленных уведомлений
        /// </summary>
        public void CancelAllPush()
        {
            ;
        }

        public void Initialize()
        {
            ;
        }
    }
}
