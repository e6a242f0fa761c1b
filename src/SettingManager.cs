/*
 * Keeps the alarm clock's settings in the current user's registry and exposes them as static
 * properties. LoadSettings must run first. It builds the alarm list from the subkeys of Alarms,
 * with "main" at the front, and makes that alarm current. It also caches the setup date, the roll
 * flags and the skin in _sett, and leaves _rKey open on the application key. App-wide properties
 * read and write values through _rKey, and every setter flushes the key. Per-alarm properties
 * forward to whichever alarm is current, and AddAlarm and DelCurrentAlarm change the list and then
 * call AlarmManager.SetWakeUpTime.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Globalization;

namespace TouchAlarm
{
    public class SettingManager
    {
        /// <summary>
        /// Path relative to HKEY_CURRENT_USER; each alarm is a subkey under its Alarms child, named
        /// "main" or a three-digit number.
        /// </summary>
        private const string TouchAlarmkeyPath = @"Software\JalnoVex\Touch Alarm";
        private const string alarmsKeyName = "Alarms";

        /// <summary>
        /// Null until LoadSettings, which ends by opening it on the application key and keeps it
        /// open, so every property that reads or writes a registry value depends on that call.
        /// </summary>
        private static RegistryKey _rKey = null;

        /// <summary>
        /// The alarm that all per-alarm properties below (Hour, Monday, Sound and so on) read and
        /// write; switching it redirects them all at once.
        /// </summary>
        private static Alarm _currentAlarm = null;
        public static Alarm CurrentAlarm
        {
            get { return SettingManager._currentAlarm; }
            set { SettingManager._currentAlarm = value; }
        }

        /// <summary>
        /// Null until LoadSettings fills it; index 0 holds the "main" alarm, which DelCurrentAlarm
        /// relies on.
        /// </summary>
        private static List<Alarm> _alarmList = null;
        public static List<Alarm> AlarmList
        {
            get { return SettingManager._alarmList; }
        }

        /// <summary>
        /// Highest numbered alarm subkey known in this session; AddAlarm increments it before
        /// naming a new alarm. Example: subkeys main, 001, 003 give 3, so the next alarm is "004".
        /// </summary>
        private static int _maxKey = 0;
        public static void AddAlarm()
        {
            _maxKey++;
            string s = _maxKey.ToString();
            // Left-pads with zeros to three digits, e.g. 7 becomes "007", so the string sort in
            // LoadSettings keeps numeric order for names up to 999.
            while (s.Length < 3)
            {
                s = "0" + s;
            }
            Alarm a = new Alarm(TouchAlarmkeyPath + @"\" + alarmsKeyName + @"\" + s);
            _alarmList.Add(a);
            // The new alarm becomes current, so the per-alarm setters called next configure it.
            _currentAlarm = a;
            // The wake-up time is recomputed after any change to the alarm list.
            AlarmManager.SetWakeUpTime();
        }

        /// <summary>
        /// Does nothing when the current alarm is the main one. Otherwise it moves the current
        /// selection to index 0 (main) before removing, then lets the alarm delete its own storage.
        /// _maxKey is not lowered, so the number is not reused until LoadSettings recounts it.
        /// </summary>
        public static void DelCurrentAlarm()
        {
            if (!_currentAlarm.IsMain)
            {
                Alarm remAlarm = _currentAlarm;
                _currentAlarm = _alarmList[0];
                _alarmList.Remove(remAlarm);
                remAlarm.Delete();
                AlarmManager.SetWakeUpTime();
            }
        }

        /// <summary>
        /// Falls back to 5 when no value exists. The setter stores an int, which the registry keeps
        /// as a DWORD that the getter's cast reads back.
        /// </summary>
        public static int SnoozeTime
        {
            get
            {
                object res = SettingManager._rKey.GetValue("snooze_time");
                if (res == null)
                {
                    return 5;
                }
                return (int)res;
            }
            set
            {
                SettingManager._rKey.SetValue("snooze_time", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// Falls back to 0 when the value is missing; stored as an int like SnoozeTime.
        /// </summary>
        public static int CountOfNotify
        {
            get
            {
                object res = SettingManager._rKey.GetValue("notify");
                if (res == null)
                {
                    return 0;
                }
                return (int)res;
            }
            set
            {
                SettingManager._rKey.SetValue("notify", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// Boolean pattern used by most flags here: SetValue turns a bool into its text "True" or
        /// "False", and the getter reads it back with bool.Parse. A missing value gives the
        /// default, false here.
        /// </summary>
        public static bool AlarmsStartPage
        {
            get
            {
                object res = null;
                res = SettingManager._rKey.GetValue("main_start_page");
                return (res == null) ? false : bool.Parse((string)res);
            }
            set
            {
                SettingManager._rKey.SetValue("main_start_page", value);
                SettingManager._rKey.Flush();
            }
        }

        public static bool SendSms
        {
            get
            {
                object res = null;
                res = SettingManager._rKey.GetValue("send_sms");
                return (res == null) ? false : bool.Parse((string)res);
            }
            set
            {
                SettingManager._rKey.SetValue("send_sms", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// Unlike most flags, this one defaults to true when nothing is stored.
        /// </summary>
        public static bool InternetConnection
        {
            get
            {
                object res = null;
                res = SettingManager._rKey.GetValue("internet_connection");
                return (res == null) ? true : bool.Parse((string)res);
            }
            set
            {
                SettingManager._rKey.SetValue("internet_connection", value);
                SettingManager._rKey.Flush();
            }
        }

        public static bool StandardFont
        {
            get
            {
                object res = null;
                res = SettingManager._rKey.GetValue("std_font");
                return (res == null) ? false : bool.Parse((string)res);
            }
            set
            {
                SettingManager._rKey.SetValue("std_font", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// Reads as false whenever SkinManager.HaveDownSkin reports no down skin, whatever is
        /// stored. The setter still writes the value, so it takes effect again if such a skin
        /// becomes available.
        /// </summary>
        public static bool DownHeader
        {
            get
            {
                if (!SkinManager.HaveDownSkin())
                {
                    return false;
                }
                else
                {
                    object res = null;
                    res = SettingManager._rKey.GetValue("down_header");
                    return (res == null) ? false : bool.Parse((string)res);
                }
            }
            set
            {
                SettingManager._rKey.SetValue("down_header", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// The getter returns the copy cached in _sett, loaded by LoadSettings, rather than the
        /// registry. The setter updates both so they stay equal.
        /// </summary>
        public static bool RoolShadow
        {
            get { return SettingManager._sett.RollShadow; }
            set
            {
                SettingManager._sett.RollShadow = value;
                SettingManager._rKey.SetValue("roll_shadow", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// This and the other per-alarm properties forward to _currentAlarm, so they need
        /// LoadSettings or AddAlarm to have set it first; how values are kept is up to Alarm.
        /// </summary>
        public static bool Increase
        {
            get { return SettingManager._currentAlarm.Increase; }
            set { SettingManager._currentAlarm.Increase = value; }
        }

        /// <summary>
        /// Read-only here; the value comes from the current alarm.
        /// </summary>
        public static bool Never
        {
            get { return SettingManager._currentAlarm.Never; }
        }

        public static bool Always
        {
            get { return SettingManager._currentAlarm.Always; }
            set { SettingManager._currentAlarm.Always = value; }
        }

        public static bool Monday
        {
            get { return SettingManager._currentAlarm.Monday; }
            set { SettingManager._currentAlarm.Monday = value; }
        }

        public static bool Tuesday
        {
            get { return SettingManager._currentAlarm.Tuesday; }
            set { SettingManager._currentAlarm.Tuesday = value; }
        }

        public static bool Wednesday
        {
            get { return SettingManager._currentAlarm.Wednesday; }
            set { SettingManager._currentAlarm.Wednesday = value; }
        }

        public static bool Thursday
        {
            get { return SettingManager._currentAlarm.Thursday; }
            set { SettingManager._currentAlarm.Thursday = value; }
        }

        public static bool Friday
        {
            get { return SettingManager._currentAlarm.Friday; }
            set { SettingManager._currentAlarm.Friday = value; }
        }

        public static bool Saturday
        {
            get { return SettingManager._currentAlarm.Saturday; }
            set { SettingManager._currentAlarm.Saturday = value; }
        }

        public static bool Sunday
        {
            get { return SettingManager._currentAlarm.Sunday; }
            set { SettingManager._currentAlarm.Sunday = value; }
        }

        /// <summary>
        /// Defaults to true when nothing is stored.
        /// </summary>
        public static bool ViboEffect
        {
            get
            {
                object res = null;
                res = SettingManager._rKey.GetValue("vibro_effect");
                return (res == null) ? true : bool.Parse((string)res);
            }
            set
            {
                SettingManager._rKey.SetValue("vibro_effect", value);
                SettingManager._rKey.Flush();
            }
        }

        public static bool HeaderShadow
        {
            get
            {
                object res = null;
                res = SettingManager._rKey.GetValue("header_shadow");
                return (res == null) ? false : bool.Parse((string)res);
            }
            set
            {
                SettingManager._rKey.SetValue("header_shadow", value);
                SettingManager._rKey.Flush();
            }
        }

        public static bool TextShadow
        {
            get
            {
                object res = null;
                res = SettingManager._rKey.GetValue("text_shadow");
                return (res == null) ? false : bool.Parse((string)res);
            }
            set
            {
                SettingManager._rKey.SetValue("text_shadow", value);
                SettingManager._rKey.Flush();
            }
        }

        public static bool Enabled
        {
            get { return SettingManager._currentAlarm.Enabled; }
            set { SettingManager._currentAlarm.Enabled = value; }
        }

        /// <summary>
        /// A stored value wins. Otherwise the language is picked from the English name of the
        /// current culture's region, compared in lower case: "Russia" gives Russian, "Germany"
        /// gives German, anything else English. The choice is written back through the setter, so
        /// later reads return it directly. Example: a culture whose region is Germany stores and
        /// returns "German".
        /// </summary>
        public static string Language
        {
            get
            {
                object res = null;
                res = SettingManager._rKey.GetValue("language");
                if (res != null)
                {
                    return (string)res;
                }
                else
                {
                    RegionInfo ri = new RegionInfo(CultureInfo.CurrentCulture.LCID);
                    string language = ri.EnglishName;
                    if (language.ToLower() == "russia")
                    {
                        Language = "Russian";
                        return "Russian";
                    }
                    if (language.ToLower() == "germany")
                    {
                        Language = "German";
                        return "German";
                    }
                    else
                    {
                        Language = "English";
                        return "English";
                    }
                }
            }
            set
            {
                SettingManager._rKey.SetValue("language", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// Read-only here; returns an empty string when the value is absent.
        /// </summary>
        public static string InstallDir
        {
            get
            {
                object res = SettingManager._rKey.GetValue("InstallDir");
                if (res != null)
                {
                    return (string)res;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Cached in _sett like RoolShadow; the setter updates the cache and the registry together.
        /// </summary>
        public static string Skin
        {
            get { return SettingManager._sett.Skin; }
            set
            {
                SettingManager._sett.Skin = value;
                SettingManager._rKey.SetValue("skin", value);
                SettingManager._rKey.Flush();
            }
        }

        public static string Sound
        {
            get { return SettingManager._currentAlarm.Sound; }
            set { SettingManager._currentAlarm.Sound = value; }
        }

        public static string Country
        {
            get
            {
                object res = SettingManager._rKey.GetValue("country");
                if (res != null)
                {
                    return (string)res;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                SettingManager._rKey.SetValue("country", value);
                SettingManager._rKey.Flush();
            }
        }

        public static bool Snooze
        {
            get { return SettingManager._currentAlarm.HaveSnooze; }
            set { SettingManager._currentAlarm.HaveSnooze = value; }
        }

        public static bool Vibro
        {
            get { return SettingManager._currentAlarm.Vibro; }
            set { SettingManager._currentAlarm.Vibro = value; }
        }

        /// <summary>
        /// Cached in _sett; the getter never touches the registry.
        /// </summary>
        public static bool RoolSound
        {
            get { return SettingManager._sett.RollSound; }
            set
            {
                SettingManager._sett.RollSound = value;
                SettingManager._rKey.SetValue("roll_sound", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// Built from the cached day, month and year. LoadSettings loads these or, when absent,
        /// writes the Settings defaults, so the first run fixes the date.
        /// </summary>
        public static DateTime SetupDate
        {
            get { return new DateTime(_sett.Year, _sett.Month, _sett.Day); }
        }

        public static int Minute
        {
            get { return SettingManager._currentAlarm.Minute; }
            set { SettingManager._currentAlarm.Minute = value; }
        }

        public static int Hour
        {
            get { return SettingManager._currentAlarm.Hour; }
            set { SettingManager._currentAlarm.Hour = value; }
        }

        /// <summary>
        /// Stored as an int and 0 when absent; the two properties below follow the same pattern.
        /// </summary>
        public static int DateOfUpdate
        {
            get
            {
                object res = SettingManager._rKey.GetValue("update");
                if (res != null)
                {
                    return (int)res;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                SettingManager._rKey.SetValue("update", value);
                SettingManager._rKey.Flush();
            }
        }

        public static int DateOfLastUpload
        {
            get
            {
                object res = SettingManager._rKey.GetValue("upload");
                if (res != null)
                {
                    return (int)res;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                SettingManager._rKey.SetValue("upload", value);
                SettingManager._rKey.Flush();
            }
        }

        public static int DateOfLastRegistrate
        {
            get
            {
                object res = SettingManager._rKey.GetValue("reg");
                if (res != null)
                {
                    return (int)res;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                SettingManager._rKey.SetValue("reg", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// Comes from TouchAlarm.Version, not from the registry.
        /// </summary>
        public static string Version
        {
            get { return TouchAlarm.Version.Value; }
        }

        /// <summary>
        /// Empty string when no value has been stored.
        /// </summary>
        public static string VersionOnSite
        {
            get
            {
                object res = SettingManager._rKey.GetValue("new_version");
                if (res != null)
                {
                    return (string)res;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                SettingManager._rKey.SetValue("new_version", value);
                SettingManager._rKey.Flush();
            }
        }

        public static string Number
        {
            get
            {
                object res = SettingManager._rKey.GetValue("number");
                if (res != null)
                {
                    return (string)res;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                SettingManager._rKey.SetValue("number", value);
                SettingManager._rKey.Flush();
            }
        }

        public static string LinkOnNewVersion
        {
            get
            {
                object res = SettingManager._rKey.GetValue("new_version_link");
                if (res != null)
                {
                    return (string)res;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                SettingManager._rKey.SetValue("new_version_link", value);
                SettingManager._rKey.Flush();
            }
        }

        /// <summary>
        /// Must run before any other member that touches _rKey, _alarmList or _currentAlarm. It
        /// first rebuilds the alarm list, then reloads the cached app settings.
        /// </summary>
        public static void LoadSettings()
        {
            //Загружаем будильники
            _rKey = Registry.CurrentUser.CreateSubKey(TouchAlarmkeyPath + @"\" + alarmsKeyName);
            // The subkey names are copied into a list before the key is closed, because _rKey is
            // reopened on the application key below.
            List<string> regKeyNames = new List<string>(_rKey.GetSubKeyNames());
            _rKey.Close();
            regKeyNames.Sort();
            // Moves "main" to the front after sorting. If no "main" subkey exists, Remove finds
            // nothing and Insert still adds it, so index 0 always refers to the main alarm path.
            regKeyNames.Remove("main");
            regKeyNames.Insert(0, "main");
            _maxKey = 0;
            // More than one name means at least one numbered alarm; after the sort and the move,
            // the last name is the highest number. Example: main, 002, 010 gives 10. The parse
            // throws if a subkey with any other name is present.
            if (regKeyNames.Count > 1)
            {
                _maxKey = int.Parse(regKeyNames[regKeyNames.Count - 1]);
            }
            _alarmList = new List<Alarm>();
            foreach (string s in regKeyNames)
            {
                _alarmList.Add(new Alarm(TouchAlarmkeyPath + @"\" + alarmsKeyName + @"\" + s));
            }
            // Starts with the main alarm selected, matching the state DelCurrentAlarm returns to.
            _currentAlarm = _alarmList[0];

            //Загружаем остальное
            _sett = new Settings();
            // Opens or creates the application key; it stays open in _rKey for all later property
            // access.
            _rKey = Registry.CurrentUser.CreateSubKey(TouchAlarmkeyPath);
            object res = null;
            // Day, month and year are each read if present. Otherwise the default from the new
            // Settings object is written so later runs see the same setup date; one Flush after
            // the year write covers a first run where all three are missing.
            res = _rKey.GetValue("day");
            if (res != null)
            {
                _sett.Day = (int)res;
            }
            else
            {
                _rKey.SetValue("day", _sett.Day);
            }
            res = null;
            res = _rKey.GetValue("month");
            if (res != null)
            {
                _sett.Month = (int)res;
            }
            else
            {
                _rKey.SetValue("month", _sett.Month);
            }
            res = null;
            res = _rKey.GetValue("year");
            if (res != null)
            {
                _sett.Year = (int)res;
            }
            else
            {
                _rKey.SetValue("year", _sett.Year);
                _rKey.Flush();
            }
            res = null;
            // Stored as "True"/"False" text by the setters, so it is parsed; a missing value keeps
            // the Settings default.
            res = _rKey.GetValue("roll_shadow");
            if (res != null)
            {
                _sett.RollShadow = bool.Parse((string)res);
            }
            res = null;
            res = _rKey.GetValue("roll_sound");
            if (res != null)
            {
                _sett.RollSound = bool.Parse((string)res);
            }
            res = null;
            // A missing value leaves the Settings default skin in place.
            res = _rKey.GetValue("skin");
            if (res != null)
            {
                _sett.Skin = (string)res;
            }
        }

        /// <summary>
        /// Initialised at declaration so cached properties do not hit a null before LoadSettings,
        /// which replaces it.
        /// </summary>
        private static Settings _sett =new Settings();
    }
}
