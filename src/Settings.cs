/*
 * Holds settings fields. Day, Month and Year default to today's date when an instance is created.
 */
using System;
using TouchAlarm;
using TouchAlarm.Helpers;
using System.Windows.Forms;

namespace TouchAlarm {
    public class Settings
    {
        public bool RollShadow;
        public int Day = DateTime.Now.Day;
        public int Month = DateTime.Now.Month;
        public int Year = DateTime.Now.Year;
        public bool RollSound = true;
        public string Skin = "Default";
    }
}
