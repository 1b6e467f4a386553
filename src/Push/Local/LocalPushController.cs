namespace Push.Local
{
    /// <summary>
    /// Класс обрабатывающий способ отправления уведомлений
    /// </summary>
    public class LocalPushController
    {
        private readonly ILocalPush _provider;
        
        /// <summary>
        /// The caller chooses the provider. This class only forwards calls, adding no checks on
        /// ids, delays or hours.
        /// </summary>
        public LocalPushController(ILocalPush provider)
        {
            _provider = provider;
        }
        
        /// <summary>
        /// Отправка локального уведомления через определенный интервал времени
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        /// <param name="title">Заголовок сообщения</param>
        /// <param name="message">Тело уведомления</param>
        /// <param name="delay">Интервал отправления уведомления, отсчитывается в минутах</param>
        public void SendPush(LocalPushIDs id, string title, string message, long delay)
        {
            // The delay is in minutes. The provider decides how it is scheduled.
            _provider.SendPush(id, title, message, delay);
        }

        /// <summary>
        /// Отправка повторяющегося уведомления с опредленным интервалом отправки
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        /// <param name="title">Заголовок сообщения</param>
        /// <param name="message">Тело уведомлениия</param>
        /// <param name="startDelay">Интервал отправки первого уведомления, отсчитывается в минутах</param>
        /// <param name="repeatDelay">Интервал отправки последующих уведомлений</param>
        public void SendRepeatPush(LocalPushIDs id, string title, string message, long startDelay, long repeatDelay)
        {
            _provider.SendRepeatPush(id, title, message, startDelay, repeatDelay);
        }

        /// <summary>
        /// Отправка уведомления по определению времени
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        /// <param name="title">Заголовок уведомления</param>
        /// <param name="message">Тело уведомления</param>
        /// <param name="hour">Время отправки уведомления, отсчитывается в 24-часовом формате</param>
        public void SendPushInHour(LocalPushIDs id, string title, string message, int hour)
        {
            // The hour is passed unchanged, with no range check on 0–23.
            _provider.SendPushInHour(id, title, message, hour);
        }

        /// <summary>
        /// Отмена оправки уведомления
        /// </summary>
        /// <param name="id">Идентификатор уведомления</param>
        public void CancelPush(LocalPushIDs id)
        {
            _provider.CancelPush(id);
        }

        /// <summary>
        /// Отмена всех уведомлений
        /// </summary>
        public void CancelAllPush()
        {
            // What gets cancelled depends on the provider. The Android provider stops a fixed
            // range of ids.
            _provider.CancelAllPush();
        }
    }
}
