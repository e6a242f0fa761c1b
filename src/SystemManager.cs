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
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Clock\0");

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

#if VERSION_1_8
            systime.wYear = (ushort)wakeuptime.Year;
            systime.wMonth = (ushort)wakeuptime.Month;
            systime.wDay = (ushort)wakeuptime.Day;
            systime.wDayOfWeek = (ushort)wakeuptime.DayOfWeek;
            systime.wHour = (ushort)wakeuptime.Hour;
            systime.wMinute = (ushort)wakeuptime.Minute;
            systime.wSecond = (ushort)wakeuptime.Second;
            systime.wMilliseconds = (ushort)wakeuptime.Millisecond;
            // The path is wrapped in quotes before it is handed to the scheduler.
            CeRunAppAtTime("\"" + programmPath + "\"", ref systime);
#endif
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
