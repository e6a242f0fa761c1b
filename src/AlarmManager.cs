/*
 * Decides which alarm in SettingManager.AlarmList is due and schedules the next device wake-up.
 * SetWakeUpTime takes the earliest time any alarm reports and registers WakeUp.exe from the
 * program folder to run at that time. ItIsTimeForAlarm and SelectCurentAlarm both scan the list
 * for alarms that are enabled, set for today's weekday and within ten minutes of now, and both
 * publish their choice through SettingManager.CurrentAlarm. The first takes the first match in
 * list order and reports whether there was one. The second ranks the matches and returns nothing.
 * All three read the clock when called, so their results depend on the moment of the call.
 */
using System;
using System.IO;
using TouchAlarm.Helpers;


namespace TouchAlarm
{
    public partial class AlarmManager
    {
        static PlaingState state = PlaingState.None;
        static int vol = 100;

        public static bool UpdateAlarm()
        {
            if (state != PlaingState.Play || vol < 100)
             // when alarm starting or increasing - update sound
            {
                timer_Tick(null, null);
            }
            

            Alarm newCurrentAlarm = AlarmManager.GetCurrentAlarm();
            if (newCurrentAlarm != null && newCurrentAlarm != SettingManager.CurrentAlarm && SettingManager.CurrentAlarm.NearestDifrent <=0)
            {
                SettingManager.CurrentAlarm.SnoozeTime = 0;
                SettingManager.CurrentAlarm = newCurrentAlarm;
                return true;
            }
            return false;            
        }

        public static void StartAlarm()
        {
            state = PlaingState.None;
            NotificationManager.DeleteAlarmNotification();
            if (SettingManager.Increase)
                vol = 1;
            else
                vol = 100;

            for (int i = 0; i < 5; i++)
            {
                if (File.Exists(SoundManager.GetSoundByName(SettingManager.Sound)))
                    break;
                else
                    System.Threading.Thread.Sleep(1000);
            }
            SoundManager.SetMaxVolume();
        }


        private static void timer_Tick(object sender, EventArgs e)
        {
            int diff = SettingManager.CurrentAlarm.NearestDifrent;
            if (diff > 0 && diff <= 6)
            {
                state = PlaingState.Beep;
                SoundManager.Beep();
            }

            if (diff > 6)
                state = PlaingState.Sleep;


            if (diff <= 0 && state != PlaingState.Play)
            {
                state = PlaingState.Play;
                if (!SoundManager.PlayFile(SoundManager.GetSoundByName(SettingManager.Sound), true, 255 * vol / 100))
                {
                    SettingManager.Sound = "Bell";
                    SoundManager.PlayFile(SoundManager.GetSoundByName(SettingManager.Sound), true, 255 * vol / 100);
                }

                if (SettingManager.Vibro)
                    SystemManager.VibrateOn(500);
            }

            if (SettingManager.Increase && state == PlaingState.Play && vol < 100)
            {
                vol++;
                FMODCEPlayer.FSOUND_SetVolumeAbsolute(0, 255 * vol / 100);
            }

        }

        public static void SetSnooze(int min)
        {
            SettingManager.CurrentAlarm.SnoozeTime += -SettingManager.CurrentAlarm.NearestDifrent / 60;
            SettingManager.CurrentAlarm.SnoozeTime += min;
        }

        public static void StopAlarm()
        {
            state = PlaingState.None;
            SoundManager.StopPlayFile();
            SoundManager.RestoreVolume();
            SystemManager.VibrateOff();
            SetWakeUpTime();
        }

        public static void SetWakeUpTime()
        {
            NotificationManager.DeleteAlarmNotification();
            string exepath = SystemManager.GetProgrammPath();
            DateTime d = GetTimeForAlarm();
            SystemManager.SetTimeToRun(d.AddSeconds(-20), Path.Combine(exepath, "WakeUp.exe"));
            SystemManager.SetStandartAlarm(d);
        }
   
        

        public static Alarm GetStartAlarm()
        {
            Alarm startAlarm = null;
            int minimumDifrent = int.MinValue;
            foreach (Alarm alarm in SettingManager.AlarmList)
            {
                if (alarm.Enabled && !alarm.Never)
                {
                    int difrent = alarm.NearestDifrent;
                    if (difrent >= 0)
                    {
                        if (minimumDifrent < 0) // trigger to cross point
                        {
                            if (difrent <= 180)
                            {
                                minimumDifrent = difrent;
                                startAlarm = alarm;
                            }
                        }
                        else if (difrent < minimumDifrent)
                        {
                            minimumDifrent = difrent;
                            startAlarm = alarm;
                        }
                    }
                    else if (difrent > minimumDifrent && Math.Abs(difrent) <= 600) // So as not to sing several hours after Alarm
                    {
                        minimumDifrent = difrent;
                        startAlarm = alarm;
                    }
                }
            }
            return startAlarm;
        }

        public static Alarm GetCurrentAlarm()
        {
            Alarm currentAlarm = null;
            int minimumDifrent = int.MinValue;
            foreach (Alarm alarm in SettingManager.AlarmList)
            {
                if (alarm.Enabled && !alarm.Never)
                {
                    int difrent = alarm.NearestDifrent;
                    if (difrent <= 0 && difrent > minimumDifrent && Math.Abs(difrent) <= 600) // So as not to sing several hours after Alarm
                    {
                        minimumDifrent = difrent;
                        currentAlarm = alarm;
                    }
                }
            }
            return currentAlarm;
        }

              
        public static bool ItIsTimeForAlarm()
        {
            return GetStartAlarm() != null;
        }

        /// <summary>
        /// Gets the earliest alarm time among all alarms.
        /// </summary>
        /// <returns></returns>
        private static DateTime GetTimeForAlarm()
        {
            DateTime ret = DateTime.MaxValue;
            foreach (Alarm alarm in SettingManager.AlarmList)
            {
                 DateTime tempDiff = alarm.GetTimeForAlarm();
                 if (tempDiff < ret)
                    ret = tempDiff;
            }
            return ret;
        }
    }
}
