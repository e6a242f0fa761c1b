using System;
using System.Windows.Forms;
using System.Drawing;

namespace TouchAlarm
{
	partial class Label : IControl, IDisposable
	{

		#region Property
		
		#endregion
		#region IControl Members
		#endregion

		#region IDisposable Members


		#endregion
	}
}
