namespace TouchAlarm
{
	partial class ScreenManager
	{
		#region PInvoke
		#endregion

		#region Variables
		#endregion

		#region Property
		#endregion

		#region Methodes
		#endregion
	}
}
