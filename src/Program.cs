/*
 * Entry point that runs the message loop on a new WMForm window.
 */
using System;
using System.Windows.Forms;

namespace TouchAlarm
{
	static class Program
	{
		[MTAThread]
		static void Main()
		{
			Application.Run( new WMForm() );
		}
	}
}
