using System;
using System.Threading;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public partial class SendSMSForm: DrivingCanvas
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
