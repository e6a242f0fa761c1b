using System;
using Microsoft.Win32;
using System.IO;

namespace TouchAlarm
{
    public partial class AlarmManager
    {
#if VERSION_1_8
        /// <summary>
        /// Only the time is computed here. The program is WakeUp.exe in the folder from
        /// GetProgrammPath, joined with Path.Combine so that a trailing separator on the folder
        /// does not double up.
        /// </summary>
        public static void SetWakeUpTime()
        {
            String Folder = SystemManager.GetProgrammPath();
            // This is the earliest alarm time with the seconds fixed at 10. With an empty alarm
            // list it is a time on the last day of the year 9999, as GetTimeForAlarm explains.
            DateTime t = GetTimeForAlarm();
            SystemManager.SetTimeToRun(t, Path.Combine(Folder, "WakeUp.exe"));
        }
#endif

#if VERSION_1_8
        /// <summary>
        /// Returns true and sets SettingManager.CurrentAlarm for the first alarm in list order that
        /// is enabled, not marked Never, flagged for today's weekday and inside the ten-minute
        /// window. Later matches are never examined. Returns false and leaves CurrentAlarm
        /// untouched when nothing matches.
        /// </summary>
        public static bool ItIsTimeForAlarm()
        {
            // This is the time of day in minutes since midnight, from 0 to 1439. Seconds are
            // dropped.
            int nowMinutes = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
            foreach (Alarm a in SettingManager.AlarmList)
            {
                if (a.Enabled && !a.Never)
                {
                    // Only the hour and minute of the alarm's DateTime are compared, so its date
                    // plays no part.
                    DateTime alarm = a.GetTimeForAlarm();
                    int alarmMinutes = alarm.Hour * 60 + alarm.Minute;
                    int delta = Math.Abs(alarmMinutes - nowMinutes);
                    // The test accepts times under 10 minutes apart on the same side of midnight.
                    // A raw difference of 1430 or more means the two times are close across
                    // midnight. Example: at 23:55 (1435), an alarm at 00:02 (2) gives a delta of
                    // 1433, so it passes.
                    if (delta < 10 || delta >= 1430)
                    {
                        // Each case tests the alarm's flag for the current weekday. The seven
                        // branches differ only in which flag they read.
                        switch (DateTime.Now.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                if (a.Monday)
                                {
                                    SettingManager.CurrentAlarm = a;
                                    return true;
                                }
                                break;
                            case DayOfWeek.Tuesday:
                                if (a.Tuesday)
                                {
                                    SettingManager.CurrentAlarm = a;
                                    return true;
                                }
                                break;
                            case DayOfWeek.Wednesday:
                                if (a.Wednesday)
                                {
                                    SettingManager.CurrentAlarm = a;
                                    return true;
                                }
                                break;
                            case DayOfWeek.Thursday:
                                if (a.Thursday)
                                {
                                    SettingManager.CurrentAlarm = a;
                                    return true;
                                }
                                break;
                            case DayOfWeek.Friday:
                                if (a.Friday)
                                {
                                    SettingManager.CurrentAlarm = a;
                                    return true;
                                }
                                break;
                            case DayOfWeek.Saturday:
                                if (a.Saturday)
                                {
                                    SettingManager.CurrentAlarm = a;
                                    return true;
                                }
                                break;
                            case DayOfWeek.Sunday:
                                if (a.Sunday)
                                {
                                    SettingManager.CurrentAlarm = a;
                                    return true;
                                }
                                break;
                        }
                    }
                }
            }
            // No alarm matched, so CurrentAlarm keeps its previous value.
            return false;
        }
#endif

        /// <summary>
        /// Chooses among alarms that pass the same enabled, weekday and window tests as
        /// ItIsTimeForAlarm. Alarms whose minute is at or before now are preferred, nearest first.
        /// Only if there are none is the nearest later alarm taken. Example: at 07:05, alarms at
        /// 07:00 and 07:10 are both 5 minutes away, and 07:00 wins because it is not later than
        /// now.
        /// </summary>
        public static void SelectCurentAlarm()
        {
            int nowMinutes = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
            // Both best distances start at 1440, which is above any delta that can pass the window
            // (at most 1439). So the first qualifying alarm on each side is always recorded.
            int deltaSmaller = 24 * 60;
            int deltaBigger = 24 * 60;
            Alarm aSmaller = null;
            Alarm aBigger = null;
            foreach (Alarm a in SettingManager.AlarmList)
            {
                if (a.Enabled && !a.Never)
                {
                    DateTime alarm = a.GetTimeForAlarm();
                    int alarmMinutes = alarm.Hour * 60 + alarm.Minute;
                    int delta = Math.Abs(alarmMinutes - nowMinutes);
                    if (delta < 10 || delta >= 1430)
                    {
                        switch (DateTime.Now.DayOfWeek)
                        {
                            case DayOfWeek.Monday:
                                if (a.Monday)
                                {
                                    // The split compares raw minute values, not the wrapped
                                    // distance. Example: at 00:03, an alarm at 23:58 gives a delta
                                    // of 1435 and lands on the later side, because 3 is less than
                                    // 1438.
                                    if (nowMinutes >= alarmMinutes)
                                    {
                                        // The strict comparison keeps the alarm that comes earlier
                                        // in the list when two are equally far away.
                                        if (delta < deltaSmaller)
                                        {
                                            deltaSmaller = delta;
                                            aSmaller = a;
                                        }
                                    }
                                    else
                                    {
                                        if (delta < deltaBigger)
                                        {
                                            deltaBigger = delta;
                                            aBigger = a;
                                        }
                                    }
                                }
                                break;
                            case DayOfWeek.Tuesday:
                                if (a.Tuesday)
                                {
                                    if (nowMinutes >= alarmMinutes)
                                    {
                                        if (delta < deltaSmaller)
                                        {
                                            deltaSmaller = delta;
                                            aSmaller = a;
                                        }
                                    }
                                    else
                                    {
                                        if (delta < deltaBigger)
                                        {
                                            deltaBigger = delta;
                                            aBigger = a;
                                        }
                                    }
                                }
                                break;
                            case DayOfWeek.Wednesday:
                                if (a.Wednesday)
                                {
                                    if (nowMinutes >= alarmMinutes)
                                    {
                                        if (delta < deltaSmaller)
                                        {
                                            deltaSmaller = delta;
                                            aSmaller = a;
                                        }
                                    }
                                    else
                                    {
                                        if (delta < deltaBigger)
                                        {
                                            deltaBigger = delta;
                                            aBigger = a;
                                        }
                                    }
                                }
                                break;
                            case DayOfWeek.Thursday:
                                if (a.Thursday)
                                {
                                    if (nowMinutes >= alarmMinutes)
                                    {
                                        if (delta < deltaSmaller)
                                        {
                                            deltaSmaller = delta;
                                            aSmaller = a;
                                        }
                                    }
                                    else
                                    {
                                        if (delta < deltaBigger)
                                        {
                                            deltaBigger = delta;
                                            aBigger = a;
                                        }
                                    }
                                }
                                break;
                            case DayOfWeek.Friday:
                                if (a.Friday)
                                {
                                    if (nowMinutes >= alarmMinutes)
                                    {
                                        if (delta < deltaSmaller)
                                        {
                                            deltaSmaller = delta;
                                            aSmaller = a;
                                        }
                                    }
                                    else
                                    {
                                        if (delta < deltaBigger)
                                        {
                                            deltaBigger = delta;
                                            aBigger = a;
                                        }
                                    }
                                }
                                break;
                            case DayOfWeek.Saturday:
                                if (a.Saturday)
                                {
                                    if (nowMinutes >= alarmMinutes)
                                    {
                                        if (delta < deltaSmaller)
                                        {
                                            deltaSmaller = delta;
                                            aSmaller = a;
                                        }
                                    }
                                    else
                                    {
                                        if (delta < deltaBigger)
                                        {
                                            deltaBigger = delta;
                                            aBigger = a;
                                        }
                                    }
                                }
                                break;
                            case DayOfWeek.Sunday:
                                if (a.Sunday)
                                {
                                    if (nowMinutes >= alarmMinutes)
                                    {
                                        if (delta < deltaSmaller)
                                        {
                                            deltaSmaller = delta;
                                            aSmaller = a;
                                        }
                                    }
                                    else
                                    {
                                        if (delta < deltaBigger)
                                        {
                                            deltaBigger = delta;
                                            aBigger = a;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            // With no candidate on either side, CurrentAlarm keeps its old value.
            if (aSmaller == null && aBigger == null)
                return;
            // An alarm at or before now beats a later one, whatever their distances.
            if (aSmaller != null)
            {
                SettingManager.CurrentAlarm = aSmaller;
                return;
            }
            SettingManager.CurrentAlarm = aBigger;
        }

#if VERSION_1_8
        /// <summary>
        /// Every alarm in the list is considered, because no Enabled or Never flag is checked here.
        /// The result keeps the earliest time's date, hour and minute, fixes the seconds at 10 and
        /// drops fractions. With an empty list tMin stays DateTime.MaxValue, and the result is
        /// 23:59:10 on its last day.
        /// </summary>
        private static DateTime GetTimeForAlarm() {
            DateTime tMin = DateTime.MaxValue;
            foreach (Alarm a in SettingManager.AlarmList)
            {
                DateTime t = a.GetTimeForAlarm();
                if (t < tMin)
                    tMin = t;
            }
            return new DateTime(tMin.Year, tMin.Month, tMin.Day, tMin.Hour, tMin.Minute, 10);
#endif
    }
}
