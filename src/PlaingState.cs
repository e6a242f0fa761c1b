/*
 * Declares a four-state enumeration whose default value, zero, is None.
 */
using Microsoft.WindowsMobile.Status;

namespace TouchAlarm
{
	internal enum PlaingState
	{
		None,	Sleep,	Beep,	Play
	};
	
}
