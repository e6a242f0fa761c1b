using System.Windows.Forms;
using System.Diagnostics;

namespace TouchAlarm.Forms
{
	public partial class RegistratoinForm : DrivingCanvas
	{
		#region Variables
		ListButton btnSkip;

		#endregion

		#region Initialization
		#endregion

		#region methodes
		#endregion

		#region Override
		#endregion

		#region Methodes
		#endregion
	}
}
