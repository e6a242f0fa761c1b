/*
 * Uses the device's notification LEDs as a vibration cue by switching every LED on and off through
 * native calls. The LED count is read once in the constructor, and SetLedStatus applies one state
 * to all of them. Vibrate starts a background thread that alternates on and off until StopVibrate
 * clears isVibrate. VibrateOnce and StartVibrateOnce instead give a single blocking flash on the
 * calling thread. locker makes the isVibrate check and the switch-on a single step, so no new
 * flash can start after a stop.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace TouchAlarm
{
    class LED
    {

        /// <summary>
        /// Declared as a class so it is passed to the native call as a pointer, which the call
        /// fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class NLED_COUNT_INFO
        {
            public int cLeds;
        }

        /// <summary>
        /// Структура для управления светодиодом
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class NLED_SETTINGS_INFO
        {
            public uint LedNum; //!< Порядковый номер LED	
            public uint OffOnBlink; //!< OffOnBlink	
            public int TotalCycleTime; //!< Время одного цикла мигания (вкл + выкл) в микросекундах
            public int OnTime; //!< Время вкл в микросекундах.	
            public int OffTime; //!< Время выкл. в микросекундах.
            public int MetaCycleOn; //!< Время пакета вкл в циклах	
            public int MetaCycleOff; //!< Время пакета выкл в циклах
        }


        /// <summary>
        /// Получить количество светодиодов поддерживаемых устройством
        /// </summary>
        /// <param name="nID">Должен быть равен NLED_COUNT_INFO_ID</param>
        /// <param name="pOutput">Указатель на структуру NLED_COUNT_INFO</param>
        /// <returns>true - успешно, false - ошибка определения количества LED</returns>
        [DllImport("coredll.dll")]
        private static extern bool NLedGetDeviceInfo(uint nID, NLED_COUNT_INFO pOutput);


        /// <summary>
        /// Функция управления светодиодом
        /// </summary>
        /// <param name="nID">Указывает и выбирает управляемый параметр.</param>
        /// <param name="pOutput">Управляемый параметр.Для обычного управления светодиодом используется NLED_SETTINGS_INFO_ID</param>
        [DllImport("coredll.dll")]
        private static extern bool NLedSetDevice(uint nID, NLED_SETTINGS_INFO pOutput);
        /// <summary>
        /// These identifiers select which information or setting the native LED calls read or
        /// write.
        /// </summary>
        const int NLED_COUNT_INFO_ID = 0;
        const int NLED_SETTINGS_INFO_ID = 2;

        /// <summary>
        /// The numeric values (OFF 0, ON 1, BLINK 2) are sent straight to the driver as OffOnBlink,
        /// so the member order must stay as it is.
        /// </summary>
        public enum Status
        {
            OFF,
            ON,
            BLINK
        }
        Thread th;
        bool isVibrate;
        /// <summary>
        /// Half period of the blink loop in milliseconds; with the default of 200, one on-off cycle
        /// lasts 400 ms.
        /// </summary>
        int _timeout = 200;
        int _ledCount;
        object locker = new object();

        public LED()
        {
            _ledCount = GetLedCount();
        }

        public void SetLedStatus(Status status)
        {
            NLED_SETTINGS_INFO setinfo = new NLED_SETTINGS_INFO();
            setinfo.OffOnBlink = (uint)status;
            for (int i = 0; i < _ledCount; i++)
            {
                setinfo.LedNum = (uint)i;
                NLedSetDevice(NLED_SETTINGS_INFO_ID, setinfo);
            }
        }

        public void StartVibrate()
        {
            while (isVibrate)
            {
                lock (locker)
                {
                    if (isVibrate)
                        SetLedStatus(Status.ON);
                }
                Thread.Sleep(_timeout);
                // Switching off happens outside the lock, so after a stop the LED still ends dark.
                SetLedStatus(Status.OFF);
                Thread.Sleep(_timeout);
            }
        }

        public void StartVibrateOnce()
        {
            SetLedStatus(Status.ON);
            Thread.Sleep(_timeout);
            SetLedStatus(Status.OFF);
            Thread.Sleep(_timeout);
        }

        public void StopVibrate()
        {
            lock (locker)
            {
                isVibrate = false;
            }
        }

        public void Vibrate()
        {
            Vibrate(200);
        }

        public void Vibrate(int millisecondsTimeout)
        {
            isVibrate = true;
            _timeout = millisecondsTimeout;
            th = new Thread(new ThreadStart(StartVibrate));
            th.IsBackground = true;
            th.Priority = ThreadPriority.Normal;
            th.Start();
        }

        public void VibrateOnce(int millisecondsTimeout)
        {
            isVibrate = true;
            lock (locker)
            {
                if (isVibrate)
                    SetLedStatus(Status.ON);
            }
            Thread.Sleep(millisecondsTimeout);
            SetLedStatus(Status.OFF);
        }

        /// <summary>
        /// Returns 0 when the query fails, which turns SetLedStatus into a no-op on such devices.
        /// </summary>
        int GetLedCount()
        {
            int retVal = 0;
            NLED_COUNT_INFO ncinfo = new NLED_COUNT_INFO();

            if (NLedGetDeviceInfo(NLED_COUNT_INFO_ID, ncinfo))
            {
                retVal = ncinfo.cLeds;
            }

            return retVal;
        }

    }
}
