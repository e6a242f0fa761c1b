using System.Runtime.InteropServices;

namespace TouchAlarm
{
	class Helper
	{
		[DllImport("coredll.dll")]
		public static extern uint GetTickCount();
	}
}
