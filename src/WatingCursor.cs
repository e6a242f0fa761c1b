using System;
using System.Collections.Generic;

namespace TouchAlarm
{
	partial class WatingCursor : IControl, IDisposable
	{  

		#region Property
		#endregion
		#region IControl Members
		#endregion

		#region IDisposable Members
		#endregion
	}
}
