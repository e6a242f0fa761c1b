using System.Diagnostics;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public partial class AboutForm : DrivingCanvas
	{
		#region Variables
		#endregion

		#region Initialization
		#endregion

		#region Methodes
		#endregion

		#region Override
		#endregion
	}
}
