using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TouchAlarm
{
	public partial class AlphaAPI
	{
	}
}
