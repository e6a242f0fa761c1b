using System;
using System.IO;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public partial class ProgrammSettingsForm : DrivingCanvas
	{
		#region Variables
		#endregion

		#region Initialization
		#endregion

		#region Override
		#endregion
	}
}
