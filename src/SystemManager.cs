/*
 * Wraps native Windows CE calls the alarm needs: scheduling the program to launch at a given time,
 * powering the device on and keeping it awake, and finding the program's folder. All vibration
 * requests go through one shared LED instance, so every caller drives the same blinker and its
 * flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;

namespace TouchAlarm
{
    public class SystemManager
    {
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool CeRunAppAtTime(string pwszAppName, ref SYSTEMTIME lpTime);
        /// <summary>
        /// Field order and ushort sizes must match the native SYSTEMTIME layout, because the struct
        /// is passed by reference exactly as declared.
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
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern void SystemIdleTimerReset();
        [DllImport("Coredll.dll", CharSet = CharSet.Unicode)]
        private static extern void SetSystemPowerState(uint systemState, uint stateFalgs, uint options);
        public const uint POWER_STATE_ON = 0x00010000;

        public static void WakeUp()
        {
            // Switches the power state to on, then resets the idle timer so the device does not
            // drop back to sleep right away.
            SetSystemPowerState(0, POWER_STATE_ON, 0);
            SystemIdleTimerReset();
        }
        public static void SetTimeToRun(DateTime wakeuptime, string programmPath)
        {
            SYSTEMTIME systime = new SYSTEMTIME();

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

            Loger.writeToLog("Set wake up time: \"" + programmPath + "\" (" + wakeuptime.ToString() + ")");
        }

        static LED vibrator = new LED();

        public static string GetProgrammPath()
        {
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName.ToString());
        }

        public static void Vibrate()
        {
            vibrator.VibrateOnce(40);
        }

        public static void VibrateOn(int mSec)
        {
            vibrator.Vibrate(mSec);
        }

        public static void VibrateOff()
        {
            // Clearing the flag ends the blink loop only after its current sleeps, so all LEDs are
            // also switched off at once.
            vibrator.StopVibrate();
            vibrator.SetLedStatus(LED.Status.OFF);
        }
    }
}
