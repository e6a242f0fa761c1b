/*
 * Wraps Windows CE system calls for waking the device, scheduling the program to start at a given
 * time, writing the built-in clock alarm to the registry, and pulsing the notification LEDs to
 * produce vibration. The static vibrator field is one LED instance shared by all vibrate calls.
 * VibrateOn runs a background thread that toggles every LED until VibrateOff clears its flag and
 * forces them off. The alarm text written here is the same string NotificationManager searches for
 * when it removes the clock's notifications.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace TouchAlarm
{
    /// <summary>
    /// Класс упрвления пробуждением
    /// </summary>
    public class SystemManager
    {
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool CeRunAppAtTime(string pwszAppName, ref SYSTEMTIME lpTime);
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern void SystemIdleTimerReset();
        /// <summary>
        /// POWER_STATE_ON
        /// Device is fully powered and can be used to access the display and input devices.
        /// </summary>
        public const uint POWER_STATE_ON = 0x00010000;
        [DllImport("Coredll.dll", CharSet = CharSet.Unicode)]
        private extern static void SetSystemPowerState(uint systemState, uint stateFalgs, uint options);

        /// <summary>
        /// Выводит устройство с энергосберегающего режима.
        /// </summary>
        public static void WakeUp()
        {
            // power on the device.
            SetSystemPowerState(0, POWER_STATE_ON, 0);
            // reset the system timer
            // this is needed if the method doesn't return routinely
            SystemIdleTimerReset();
        }

        /// <summary>
        /// Field order matches the Win32 SYSTEMTIME layout, and C# structs are sequential by
        /// default, so it can be passed by ref to CeRunAppAtTime.
        /// </summary>
        private struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        /// <summary>
        /// Установка будильника
        /// </summary>
        /// <param name="wakeuptime"></param>
        public static void SetStandartAlarm(DateTime wakeuptime)
        {
            // CreateSubKey opens the key and creates it if absent, so each call overwrites the
            // same values.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"\Software\Microsoft\Clock\0");

            // Only a future time outside the DateTime.MaxValue year arms the alarm; any other time
            // writes AlarmFlags 0 and leaves the remaining values as they were.
            if ((DateTime.Now.Ticks < wakeuptime.Ticks) && wakeuptime.Year != DateTime.MaxValue.Year)
            {
                // NotificationManager.DeleteAlarmNotification uses this same text to recognise
                // this alarm's notifications.
                string alarmtext = "Touch Alarm (Don't touch!)";
                key.SetValue("AlarmText", alarmtext);
                key.SetValue("Len_AlarmText", alarmtext.Length);

                // Maps .NET's Sunday-first DayOfWeek to a Monday-first bit: Monday (1) becomes bit
                // 0, which is 0x01, and Sunday (0) becomes (0+6)%7 = 6, which is 0x40.
                byte setAlarmDay = (byte)(1 << (((byte)wakeuptime.DayOfWeek + 7 - 1) % 7));
                key.SetValue("AlarmDays", new byte[] { setAlarmDay }, RegistryValueKind.Binary);

                // Stores minutes since midnight as two little-endian bytes; for example, 07:30
                // gives 450, written as {194, 1}.
                int clockMin = wakeuptime.Hour * 60 + wakeuptime.Minute;
                byte[] clock = new byte[] { (byte)(clockMin % 256), (byte)((clockMin >> 8) % 256) };

                key.SetValue("AlarmTime", clock, RegistryValueKind.Binary);
                key.SetValue("AlarmFlags", new byte[] { 0x01 }, RegistryValueKind.Binary);
                
            }
            else
            {
                key.SetValue("AlarmFlags", new byte[] { 0x00 }, RegistryValueKind.Binary);
            }

            // Flush writes the changes out to the registry store before returning.
            key.Flush();
        }

        /// <summary>
        /// Запускает программу в заданное время
        /// </summary>
        public static void SetTimeToRun(DateTime wakeuptime, string programmPath)
        {
            // Fields are copied as they are, with no time-zone conversion, so the wake time is in
            // whatever clock the DateTime carries.
            SYSTEMTIME date = new SYSTEMTIME();
            date.wYear = (ushort)wakeuptime.Year;
            date.wMonth = (ushort)wakeuptime.Month;
            date.wDay = (ushort)wakeuptime.Day;
            date.wDayOfWeek = (ushort)wakeuptime.DayOfWeek;
            date.wHour = (ushort)wakeuptime.Hour;
            date.wMinute = (ushort)wakeuptime.Minute;
            date.wSecond = (ushort)wakeuptime.Second;
            date.wMilliseconds = (ushort)wakeuptime.Millisecond;

            // The boolean result is only written to the log; a failure is not reported to the
            // caller.
            bool res = CeRunAppAtTime(programmPath, ref date);
            Loger.writeToLog("Set wake up time: \"" + programmPath + "\" (" + wakeuptime.ToString() + ")");

            Loger.writeToLog("Set wake up time is: " + res.ToString());
        }

        public static string GetProgrammPath()
        {
            // Directory of the running assembly's first module; l10n builds its Lang folder path
            // from it.
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName.ToString());
        }

        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        const int HWND_BROADCAST = 0xFFFF;
        const int WM_SETTINGCHANGE = 0x001A;

        /// <summary>
        /// Виброзвонок
        /// </summary>
        public static void Vibrate()
        {
            // Blocks the calling thread for 40 ms while the LEDs are on.
            vibrator.VibrateOnce(40);
        }

        public static void VibrateOn(int mSec)
        {
            // Returns at once, while a background thread toggles the LEDs on and off every mSec
            // milliseconds.
            vibrator.Vibrate(mSec);
        }

        public static void VibrateOff()
        {
            // Clears the loop flag, then switches all LEDs off in case the loop last left them on.
            vibrator.StopVibrate();
            vibrator.SetLedStatus(LED.Status.OFF);
        }

        static LED vibrator = new LED();
    }
}

namespace TouchAlarm
{
    using System.Runtime.InteropServices;
    using System;
    using System.Threading;

    /// <summary>
    /// Drives every notification LED together. The LED count is read once in the constructor, and a
    /// failed query leaves it at zero, so every status call then does nothing.
    /// </summary>
    internal class LED
    {
        private Thread th;
        private bool isVibrate;

        public LED()
        {
            _ledCount = GetLedCount();
        }

        const int NLED_COUNT_INFO_ID = 0;
        const int NLED_SETTINGS_INFO_ID = 2;
        [DllImport("coredll.dll")]
        private static extern bool NLedGetDeviceInfo(uint nID, NLED_COUNT_INFO pOutput);
        [DllImport("coredll.dll")]
        private static extern bool NLedSetDevice(uint nID, NLED_SETTINGS_INFO pOutput);

        public enum Status
        {
            OFF = 0,
            ON = 1,
            BLINK = 2
        }

        /// <summary>
        /// Declared as classes so P/Invoke passes them by pointer, as the NLed functions expect;
        /// field order mirrors the native structures.
        /// </summary>
        private class NLED_SETTINGS_INFO
        {
            public uint LedNum;
            public uint OffOnBlink;
            public int TotalCycleTime;
            public int OnTime;
            public int OffTime;
            public int MetaCycleOn;
            public int MetaCycleOff;
        }

        private class NLED_COUNT_INFO
        {
            public int cLeds;
        }

        public void SetLedStatus(Status status)
        {
            NLED_SETTINGS_INFO nLedInfo = new NLED_SETTINGS_INFO();

            // The Status value goes straight into OffOnBlink (OFF 0, ON 1, BLINK 2), and all
            // timing fields stay zero.
            nLedInfo.OffOnBlink = (uint)status;
           
            for (int i = 0; i < _ledCount; i++)
            {
                nLedInfo.LedNum = (uint)i;
                NLedSetDevice(NLED_SETTINGS_INFO_ID, nLedInfo);
            }
        }

        /// <summary>
        /// Runs on the thread that Vibrate(int) starts: each pass lights the LEDs for _timeout ms
        /// and then darkens them for _timeout ms, so a 200 ms timeout gives 400 ms cycles.
        /// </summary>
        public void StartVibrate()
        {
            while (isVibrate)
            {
                // Rechecks the flag under the lock, so a StopVibrate that lands between the while
                // test and here keeps the LEDs from turning on again.
                lock (locker)
                {
                    if (isVibrate)
                    {
                        SetLedStatus(Status.ON);
                    }
                }
                Thread.Sleep(_timeout);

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

        private int _ledCount;
        private int _timeout = 200;
        private object locker = new object();

        public void StopVibrate()
        {
            lock (locker)
            {
                isVibrate = false;
            }
        }

        public void Vibrate()
        {
            this.Vibrate(200);
        }

        public void Vibrate(int millisecondsTimeout)
        {
            // Each call starts a new background thread; being a background thread lets the process
            // exit without waiting for it.
            isVibrate = true;
            _timeout = millisecondsTimeout;
            th = new Thread(StartVibrate);
            th.IsBackground = true; 
            th.Priority = ThreadPriority.Normal;
            th.Start();
        }

        /// <summary>
        /// Runs on the caller's thread, unlike Vibrate(int), and turns the LEDs off without a
        /// closing pause.
        /// </summary>
        public void VibrateOnce(int millisecondsTimeout)
        {
            isVibrate = true;
            lock (locker)
            {
                if (isVibrate)
                {
                    SetLedStatus(Status.ON);
                }
            }
            Thread.Sleep(millisecondsTimeout);
            SetLedStatus(Status.OFF);
        }

        int GetLedCount()
        {
            int ledCount = 0;
            NLED_COUNT_INFO ledCountInfo = new NLED_COUNT_INFO();
       
            if (NLedGetDeviceInfo(NLED_COUNT_INFO_ID, ledCountInfo))
                ledCount = ledCountInfo.cLeds;
            
            return ledCount;
        }
    }
}
