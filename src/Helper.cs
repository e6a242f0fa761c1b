using System.Runtime.InteropServices;

namespace TouchAlarm
{
	/// <summary>
	/// This class does "things".
	/// </summary>
	class Helper
	{
		/// <summary>
		/// monitor the amount of time in MS since the program started
		/// </summary>
        [DllImport("coredll.dll")]
		static public extern uint GetTickCount();
	}
}
