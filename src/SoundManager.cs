using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace TouchAlarm
{
	public partial class SoundManager
	{
		#region PInvoke
		#endregion

		#region Variables
		private const int SND_ASYNC = 0x00000001;
		private const int SND_FILENAME = 0x00020000;
		#endregion

		#region Property
		#endregion
     
        #region Methodes
		#endregion
	}
}
