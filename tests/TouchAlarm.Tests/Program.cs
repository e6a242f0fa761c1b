using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using TouchAlarm.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TouchAlarm.Tests
{
    // Starts the program the way Main does, on a fresh registry, and reads what the phone records.
    static class Program
    {
        public static readonly string Folder = SystemManager.GetProgrammPath();

        public static void ClearRegistry()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\JalnoVex", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"System\State\Shell\WCELoad", false);
            File.Delete(Path.Combine(Folder, "CeRunAppAtTime.txt"));
            SettingManager.LoadSettings();
            LicensManager.Init();
        }

        public static WMForm Start()
        {
            return new WMForm();
        }

        // As if the program had been installed eight days ago: the start date is kept by LicensManager itself.
        public static void EndTrial()
        {
            Program.Field(typeof(LicensManager), "_startDate").SetValue(null, DateTime.Now.AddDays(-8));
            typeof(LicensManager).GetMethod("StoreInf", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        public static PictureBox Canvas(WMForm form)
        {
            return (PictureBox)Field(typeof(WMForm), "pictureBox").GetValue(form);
        }

        // Sets the current alarm to the hour and minute of the given time; returns that time of day today.
        public static DateTime SetAlarm(DateTime time)
        {
            SettingManager.Hour = time.Hour;
            SettingManager.Minute = time.Minute;
            return DateTime.Today.AddHours(time.Hour).AddMinutes(time.Minute);
        }

        public static DrivingCanvas Screen
        {
            get { return (DrivingCanvas)Field(typeof(SlideController), "currentCanvas").GetValue(null); }
        }

        public static FieldInfo Field(Type type, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
        }

        public static void Call(object target, string handler, params object[] sender)
        {
            target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, sender);
        }

        // The time at which WakeUp.exe is scheduled, as the CeRunAppAtTime stand-in recorded it.
        public static string ScheduledRun(string program)
        {
            string record = Path.Combine(Folder, "CeRunAppAtTime.txt");
            if (!File.Exists(record))
                return null;
            foreach (string line in File.ReadAllLines(record))
                if (line.StartsWith(Path.Combine(Folder, program) + "\t"))
                    return line.Split('\t')[1];
            return null;
        }

        public static string At(DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
