/*
 * Schedules local notifications through LocalPushController, but only when the delivery time falls
 * inside a configured hour window. CreatePushByIndex adds the delay in minutes to the current
 * local time, checks the resulting hour against Settings.MinHour and MaxHour, and sends a push
 * with empty title and body only if it passes. Cancel calls go straight through to the controller.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace Push.Local
{
    /// <summary>
    /// Кассс управляющий отправлением локальных уведомлений
    /// </summary>
    public class LocalPushManager
    {
        private readonly LocalPushController _controller;
        private readonly Settings _settings;
        
        public LocalPushManager(LocalPushController controller, Settings settings)
        {
            _controller = controller;
            _settings = settings;
        }

        /// <summary>
        /// Отправка уведомления по опреденному индексу
        /// </summary>
        /// <param name="id">Идентификаторо уведомления</param>
        /// <param name="pushIndex">Индекс уведомления</param>
        /// <param name="delay">Время отправки первого уведомления</param>
        public void CreatePushByIndex(LocalPushIDs id, int pushIndex, long delay)
        {
            // Example with MinHour 9 and MaxHour 22: at 21:30 a delay of 90 gives 23:00, hour 23
            // fails and nothing is scheduled or reported; a delay of 30 gives 22:00 and is sent.
            if (CheckPrimeTime(delay)) { _controller.SendPush(id, string.Empty, string.Empty, delay); }
        }

        /// <summary>
        /// Отменна уведомления по идентификатору
        /// </summary>
        /// <param name="id"></param>
        public void CancelPush(LocalPushIDs id)
        {
            _controller.CancelPush(id);
        }

        /// <summary>
        /// Отмена всех уведомлений
        /// </summary>
        public void CancelAllPush()
        {
            _controller.CancelAllPush();
        }
        
        /// <summary>
        /// Both bounds are inclusive and compared with the hour 0-23 only, so the window cannot
        /// wrap past midnight: with MinHour above MaxHour no time passes.
        /// </summary>
        private bool CheckPrimeTime(long delay)
        {
            // Uses the device's local clock, not UTC.
            var time = DateTime.Now.AddMinutes(delay);

            return time.Hour <= _settings.MaxHour & time.Hour >= _settings.MinHour;
        }

        private bool CheckPrimeTimeInHour(int hour)
        {
            var time = DateTime.Now.AddHours(hour);

            return time.Hour <= _settings.MaxHour & time.Hour >= _settings.MinHour;
        }

        /// <summary>
        /// Настройки для уведомлений
        /// </summary>
        [Serializable]
        public class Settings
        {
            /// <summary>
            /// Inclusive hour bounds, 0-23, that a push's delivery hour must fall between.
            /// </summary>
            [Header("Прайм-тайм")]
            [SerializeField] public int MaxHour;
            [SerializeField] public int MinHour;
            
            [Header("Количество случайных пушей")]
            [SerializeField] public int PushCount;
            
            [Header("Индекс пуша для путешествия на остров")]
            [SerializeField] public int JourneyPushIndex;

            [Header("Время отправки 1 и 2 пуша")]
            [SerializeField] public int FirstPushTime;
            [SerializeField] public int SecondPushTime;
        }
    }
}
