namespace TouchAlarm
{
	class ScreenManager
	{
		#region PInvoke
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		private extern static int GetSystemMetrics(uint mtc);
		#endregion

		#region Variables
		private const uint SM_CXSCREEN = 0x00000000;
		private const uint SM_CYSCREEN = 0x00000001;
		static int multipayer = 0;
		static ScreenType _DeviceResolution =  ScreenType.None;
		#endregion

		#region Property
		public static int ScreenWidht
		{
			get
			{
				if (GetSystemMetrics(SM_CXSCREEN) >= GetSystemMetrics(SM_CYSCREEN))
					return GetSystemMetrics(SM_CYSCREEN);
				else
					return GetSystemMetrics(SM_CXSCREEN);
			}
		}
		public static int ScreenHeight
		{
			get
			{
				if (GetSystemMetrics(SM_CXSCREEN) > GetSystemMetrics(SM_CYSCREEN))
					return GetSystemMetrics(SM_CXSCREEN);
				else
					return GetSystemMetrics(SM_CYSCREEN);
			}
		}
		public static ScreenType DeviceResolution
		{
			get
			{
				if (_DeviceResolution != ScreenType.None)
					return _DeviceResolution;
				else
					_DeviceResolution = ScreenType.Standard;
				if (ScreenManager.ScreenWidht == ScreenManager.ScreenHeight)
					_DeviceResolution = ScreenType.Square;
				if (ScreenManager.ScreenWidht * 9 / 6 < ScreenManager.ScreenHeight)
					_DeviceResolution = ScreenType.Wide;
				return _DeviceResolution;
			}
		}		
		#endregion

		#region Methodes
		private static void DetectScreen()
		{
			if (ScreenManager.ScreenWidht + ScreenManager.ScreenHeight > 800)
				multipayer = 1;
			else
				multipayer = 2;
		}
		public static int Size(int VGA_Size)
		{
			if (multipayer == 0) DetectScreen();
			return VGA_Size / multipayer;
		}
		#endregion
	}
}
