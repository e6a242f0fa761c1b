/*
 * Keeps one alarm's settings in a per-user registry key and works out when that alarm rings next
 * and when it last rang. Every property reads straight from the key or writes straight to it,
 * flushing after each write, and a missing value falls back to a default. While
 * LicensManager.IsLock is set, the getters report every day selected, no snooze, no vibration, no
 * increase, and a sound from SoundManager's list. Setting the time, a day, Enabled, Vibro,
 * Increase or Stoped to true clears SnoozeTime, and that also drops the moment NearestDifrent has
 * cached.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace TouchAlarm
{
    public class Alarm
    {
        /// <summary>
        /// Open key under HKEY_CURRENT_USER at the path given to the constructor; Delete closes it
        /// and leaves it closed.
        /// </summary>
        private RegistryKey _rKey;
        /// <summary>
        /// True when the last segment of the key path is main in any letter case; Delete does
        /// nothing for such an alarm.
        /// </summary>
        private bool _main;
        private bool _stoped = false;

        /// <summary>
        /// Held only in memory, never in the registry. Setting it to true also sets SnoozeTime to
        /// 0, which clears the cached nearest moment.
        /// </summary>
        public bool Stoped
        {
            get
            {
                return _stoped;
            }
            set
            {
                _stoped = value;
                if (_stoped)
                {
                    SnoozeTime = 0;
                }
            }
        }
        /// <summary>
        /// Full registry path, kept so that Delete can split it into a parent key and a child name.
        /// </summary>
        private string _key = "";
        
        public Alarm(string key)
        {
            _main = Path.GetFileName(key).ToLower() == "main";
            _key = key;
            // CreateSubKey opens the key if it exists and creates it otherwise, so a new alarm
            // starts out with every default.
            _rKey = Registry.CurrentUser.CreateSubKey(key);
        }

        /// <summary>
        /// Получить дату и время на будильнике
        /// </summary>
        public DateTime GetTimeForAlarm()
        {
            // An alarm that is off or has no day selected gets DateTime.MaxValue, later than any
            // real moment.
            if (Never || !Enabled)
            {
                return DateTime.MaxValue;
            }

            DateTime now = DateTime.Now;

            // While snoozed, the result is the set time plus SnoozeTime minutes, on the first day
            // that is not in the past. The day flags are not checked in this branch.
            if (SnoozeTime > 0)
            {
                DateTime nextA = new DateTime(now.Year, now.Month, now.Day, Hour,
                                              Minute, 0);

                //делаем дату за пределами возмождных но после нее плюсуем промматывание и получаем точную дату
                nextA = nextA.AddDays(-2);
                // With the alarm at 07:00, SnoozeTime 10 and now 07:20, this gives 07:10 two days
                // ago. The loop below steps it to yesterday, then to today (still before now),
                // then to tomorrow at 07:10.
                nextA = nextA.AddMinutes(SnoozeTime);
                //выкидываем этот будильник на следующую хронологическую точку относительно текущей даты
                while (nextA < now)
                {
                    nextA = nextA.AddDays(1);
                }

                // Each call records the result in the registry as next_time.
                NextWakeUp = nextA;

                return nextA;
            }
            //если сегодня будильник сработал, то возьмем следующий день
            if (now.Hour * 60 + now.Minute >= Hour * 60 + Minute || (Stoped && now.Hour * 60 + now.Minute+1 >= Hour * 60 + Minute))
            {
                // Times compare as minutes since midnight. The alarm minute itself already counts
                // as passed, and for a stopped alarm the minute before it counts too: with the
                // alarm at 07:00 (420) and now 06:59 (419), 419 + 1 >= 420 moves a stopped alarm
                // to tomorrow.
                now = now.AddDays(1);
            }

            // Always skips the weekday search. Otherwise the loop walks forward at most seven days
            // to the first selected weekday; Never is false here, so one of the seven days
            // matches.
            if (!Always)
            {
                for (int i = 0; i < 7; i++)
                {
                    if (
                        (now.DayOfWeek == DayOfWeek.Monday && Monday) ||
                        (now.DayOfWeek == DayOfWeek.Tuesday && Tuesday) ||
                        (now.DayOfWeek == DayOfWeek.Wednesday && Wednesday) ||
                        (now.DayOfWeek == DayOfWeek.Thursday && Thursday) ||
                        (now.DayOfWeek == DayOfWeek.Friday && Friday) ||
                        (now.DayOfWeek == DayOfWeek.Saturday && Saturday) ||
                        (now.DayOfWeek == DayOfWeek.Sunday && Sunday)
                        )
                    {
                        break;
                    }
                    else
                    {
                        now = now.AddDays(1);
                    }
                }
            }

            // Seconds are always zero. The date comes from the chosen day and the time from Hour
            // and Minute.
            DateTime s = new DateTime(now.Year, now.Month, now.Day, Hour,
                Minute, 0);

            NextWakeUp = s;

            return s;
        }

        /// <summary>
        /// Mirror of GetTimeForAlarm going backward: returns the latest alarm moment not after now,
        /// or DateTime.MinValue when the alarm is off or has no day selected. Unlike
        /// GetTimeForAlarm, it does not write next_time.
        /// </summary>
        DateTime GetPrivioslyTimeForAlarm()
        {
            if (Never || !Enabled)
            {
                return DateTime.MinValue;
            }

            DateTime now = DateTime.Now;

            if (SnoozeTime > 0)
            {
                DateTime priviousA = new DateTime(now.Year, now.Month, now.Day, Hour,
                                              Minute, 0);

                //делаем дату за пределами возмождных но после нее плюсуем промматывание и получаем точную дату
                priviousA = priviousA.AddDays(+2);
                // Two days ahead puts the start past any possible moment. The loop then steps back
                // one day at a time until the moment is not after now.
                priviousA = priviousA.AddMinutes(SnoozeTime);
                //выкидываем этот будильник на предідущу хронологическую точку относительно текущей даты
                while (priviousA > now)
                {
                    priviousA = priviousA.AddDays(-1);
                }

                return priviousA;
            }
            //если сегодня время больше чем будильник, то возьмем вчера
            if (now.Hour * 60 + now.Minute < Hour * 60 + Minute)
            {
                // Unlike the forward search, the alarm minute itself still counts as today: with
                // the alarm at 07:00 and now 07:00, today's 07:00 is returned.
                now = now.AddDays(-1);
            }

            if (!Always)
            {
                // Walks back at most seven days to the latest selected weekday.
                for (int i = 0; i < 7; i++)
                {
                    if (
                        (now.DayOfWeek == DayOfWeek.Monday && Monday) ||
                        (now.DayOfWeek == DayOfWeek.Tuesday && Tuesday) ||
                        (now.DayOfWeek == DayOfWeek.Wednesday && Wednesday) ||
                        (now.DayOfWeek == DayOfWeek.Thursday && Thursday) ||
                        (now.DayOfWeek == DayOfWeek.Friday && Friday) ||
                        (now.DayOfWeek == DayOfWeek.Saturday && Saturday) ||
                        (now.DayOfWeek == DayOfWeek.Sunday && Sunday)
                        )
                    {
                        break;
                    }
                    else
                    {
                        now = now.AddDays(-1);
                    }
                }
            }

            DateTime s = new DateTime(now.Year, now.Month, now.Day, Hour,
                Minute, 0);

            return s;
        }

        /// <summary>
        /// Moment chosen by NearestDifrent; MinValue means none has been chosen yet. Only the
        /// SnoozeTime setter resets it.
        /// </summary>
        DateTime nearestTime = DateTime.MinValue;
        /// <summary>
        /// Seconds from now to the alarm moment nearest in time, past or future; the value is
        /// negative when that moment lies behind now.
        /// </summary>
        public Int32 NearestDifrent
        {
            get
            {
                // An alarm that is off or never repeats has no moment, so it is never due.
                if (Never || !Enabled)
                    return int.MaxValue;
                DateTime now = DateTime.Now;
                // A cached moment is reused, so the count keeps falling and turns negative after
                // the moment passes, until SnoozeTime is next set.
                if (nearestTime != DateTime.MinValue)
                {
                    TimeSpan dif1 = nearestTime - now;
                    return (int)dif1.TotalSeconds;
                }
                TimeSpan dif = GetTimeForAlarm() - now;
                TimeSpan dif2 = GetPrivioslyTimeForAlarm() - now;
                // The past moment wins only when it is strictly closer. With the alarm at 07:00
                // and now 07:00:30, the past moment is 30 s back and the next one is tomorrow, so
                // -30 is returned.
                if (Math.Abs(dif2.TotalSeconds) < dif.TotalSeconds)
                {
                    nearestTime = GetPrivioslyTimeForAlarm();
                    return (int)dif2.TotalSeconds;
                }
                nearestTime = GetTimeForAlarm();
                return (int)dif.TotalSeconds;
            }
        }

        /// <summary>
        /// Write-only. It stores the moment as text through DateTime.ToString, so the format
        /// follows the current culture.
        /// </summary>
        private DateTime NextWakeUp
        {
            set
            {
                _rKey.SetValue("next_time", value.ToString());
                _rKey.Flush();
            }
        }

        /// <summary>
        /// For a non-main alarm, removes the whole key tree by opening the parent path and deleting
        /// the child by name. The main alarm is left untouched.
        /// </summary>
        public void Delete()
        {
            if (!_main)
            {
                _rKey.Close();
                _rKey = Registry.CurrentUser.CreateSubKey(Path.GetDirectoryName(_key));
                _rKey.DeleteSubKeyTree(Path.GetFileName(_key));
                _rKey.Flush();
                _rKey.Close();
            }
        }

        public bool IsMain
        {
            get
            {
                return _main;
            }
        }

        /// <summary>
        /// Minute of the set time, 0 when unset. It is stored as an integer value, so the getter
        /// casts it back to Int32.
        /// </summary>
        public Int32 Minute
        {
            get
            {
                object value = _rKey.GetValue("minute");
                if (value != null)
                {
                    return (Int32)value;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("minute", value);
                _rKey.Flush();
            }
        }
        /// <summary>
        /// Hour of the set time, 12 when unset.
        /// </summary>
        public Int32 Hour
        {
            get
            {
                object value = _rKey.GetValue("hour");
                if (value != null)
                {
                    return (Int32)value;
                }
                else
                {
                    return 12;
                }
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("hour", value);
                _rKey.Flush();
            }
        }

        /// <summary>
        /// Boolean flags are written with SetValue, which stores them as the strings True or False,
        /// and are read back with Boolean.Parse. A missing value means true.
        /// </summary>
        public Boolean Enabled
        {
            get
            {
                Object value = null;
                value = _rKey.GetValue("enabled");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("enabled", value);
                _rKey.Flush();
            }
        }
        /// <summary>
        /// Sound name, Bell when unset. While LicensManager.IsLock is set, a name not in
        /// SoundManager.GetSoundList is logged and read as Bell; the stored value stays unchanged.
        /// </summary>
        public String Sound
        {
            get
            {
                Object value = null;
                string name = "Bell";
                value = _rKey.GetValue("sound");
                if (value != null)
                {
                    name = (String)value;
                }

                if (LicensManager.IsLock)
                {
                    if (!SoundManager.GetSoundList().Contains(name))
                    {
                        Loger.writeToLog("Change sound to Standart: LockFunction");
                        name = "Bell";
                    }
                }
                return name;
            }
            set
            {
                _rKey.SetValue("sound", value);
                _rKey.Flush();
            }
        }
        /// <summary>
        /// Minutes added to the set time while snoozing; 0 means not snoozing. It reads as 0
        /// whenever HaveSnooze is false, whatever is stored.
        /// </summary>
        public Int32 SnoozeTime
        {
            get
            {
                if (!HaveSnooze)
                {
                    return 0;
                }

                Object value = _rKey.GetValue("snooze");
                if (value != null)
                {
                    return (Int32)value;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // The alarm moment moves with the snooze (the time, day and switch setters reset it too).
                nearestTime = DateTime.MinValue;
                _rKey.SetValue("snooze", value);
                _rKey.Flush();
            }
        }
        /// <summary>
        /// False while LicensManager.IsLock is set; otherwise the stored flag, true when missing.
        /// Unlike the other flags, its setter leaves SnoozeTime alone.
        /// </summary>
        public Boolean HaveSnooze
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return false;
                }
                Object value = null;
                value = _rKey.GetValue("have_snooze");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                _rKey.SetValue("have_snooze", value);
                _rKey.Flush();
            }
        }
        /// <summary>
        /// Vibro and Increase read the same way as HaveSnooze, but their setters also clear
        /// SnoozeTime.
        /// </summary>
        public Boolean Vibro
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return false;
                }
                Object value = null;
                value = _rKey.GetValue("vibro");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("vibro", value);
                _rKey.Flush();
            }
        }
        public Boolean Increase
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return false;
                }
                Object value = null;
                value = _rKey.GetValue("increase");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("increase", value);
                _rKey.Flush();
            }
        }
        /// <summary>
        /// True only when all seven day getters return false, which cannot happen while
        /// LicensManager.IsLock is set.
        /// </summary>
        public Boolean Never
        {
            get
            {
                return !Monday && !Tuesday && !Wednesday && !Thursday && !Friday
                    && !Saturday && !Sunday;
            }
        }
        /// <summary>
        /// The setter writes all seven day flags, and each of those writes clears SnoozeTime.
        /// </summary>
        public Boolean Always
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return true;
                }

                return Monday && Tuesday && Wednesday && Thursday && Friday
                    && Saturday && Sunday;
            }
            set
            {
                Monday = value;
                Tuesday = value;
                Wednesday = value;
                Thursday = value;
                Friday = value;
                Saturday = value;
                Sunday = value;
            }
        }
        /// <summary>
        /// Each day getter returns true while LicensManager.IsLock is set; otherwise it returns the
        /// stored flag, true when missing. The six days below work the same way.
        /// </summary>
        public Boolean Monday
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return true;
                }

                Object value = null;
                value = _rKey.GetValue("monday");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("monday", value);
                _rKey.Flush();
            }
        }
        public Boolean Tuesday
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return true;
                }

                Object value = null;
                value = _rKey.GetValue("tuesday");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("tuesday", value);
                _rKey.Flush();
            }
        }
        public Boolean Wednesday
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return true;
                }

                Object value = null;
                value = _rKey.GetValue("wednesday");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("wednesday", value);
                _rKey.Flush();
            }
        }
        public Boolean Thursday
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return true;
                }

                Object value = null;
                value = _rKey.GetValue("thursday");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("thursday", value);
                _rKey.Flush();
            }
        }
        public Boolean Friday
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return true;
                }

                Object value = null;
                value = _rKey.GetValue("friday");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("friday", value);
                _rKey.Flush();
            }
        }
        public Boolean Saturday
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return true;
                }
                Object value = null;
                value = _rKey.GetValue("saturday");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("saturday", value);
                _rKey.Flush();
            }
        }
        public Boolean Sunday
        {
            get
            {
                if (LicensManager.IsLock)
                {
                    return true;
                }
                Object value = null;
                value = _rKey.GetValue("sunday");
                return value == null || Boolean.Parse((String)value);
            }
            set
            {
                SnoozeTime = 0;
                _rKey.SetValue("sunday", value);
                _rKey.Flush();
            }
        }
    }
}
