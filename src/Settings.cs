using System;

namespace TouchAlarm
{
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
