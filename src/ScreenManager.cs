/*
 * Reports screen size, aspect class and a scale factor for pixel sizes that are given for VGA.
 * Width is always the shorter side and height the longer one, so the results do not depend on
 * orientation. DeviceResolution and the scale factor are each computed once, on first use, and
 * cached in static fields.
 */
namespace TouchAlarm
{
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.Win32;

    enum ScreenType
    {
        Standard = 1,
        Square = 2,
        Wide = 3,
        None = 0
    }

    partial class ScreenManager
    {
        private const uint SM_CXSCREEN = 0;
        private const uint SM_CYSCREEN = 1;
        /// <summary>
        /// 0 means not yet detected; after detection it is 1 or 2.
        /// </summary>
        private static int multipayer = 0;

        [DllImport("coredll.dll")]
        private static extern int GetSystemMetrics(uint mtc);
        
        public static int ScreenWidht
        {
            get
            {
                // Returns the smaller of the two system metrics, so a 640x480 landscape screen
                // still reports width 480.
                if (GetSystemMetrics(SM_CXSCREEN) >= GetSystemMetrics(SM_CYSCREEN))
                {
                    return GetSystemMetrics(SM_CYSCREEN);
                }
                return GetSystemMetrics(SM_CXSCREEN);
            }
        }

        public static int ScreenHeight
        {
            get
            {
                if (GetSystemMetrics(SM_CXSCREEN) >= GetSystemMetrics(SM_CYSCREEN))
                {
                    return GetSystemMetrics(SM_CXSCREEN);
                }
                return GetSystemMetrics(SM_CYSCREEN);
            }
        }

        private static ScreenType _DeviceResolution = ScreenType.None;
        public static ScreenType DeviceResolution
        {
            get
            {
                if (_DeviceResolution != ScreenType.None)
                {
                    return _DeviceResolution;
                }

                // Standard unless one of the checks below matches; the result is cached, so later
                // changes to the screen are not seen.
                _DeviceResolution = ScreenType.Standard;
                if (ScreenWidht == ScreenHeight)
                {
                    _DeviceResolution = ScreenType.Square;
                }
                // Integer check for height more than 1.5 times width: 480x800 gives 720 < 800, so
                // Wide; 480x640 gives 720 < 640, false, so Standard.
                if (ScreenWidht * 9 / 6 < ScreenHeight)
                {
                    _DeviceResolution = ScreenType.Wide;
                }
                return _DeviceResolution;
            }
        }

        private static void DetectScreen()
        {
            // A width and height summing to more than 800 count as VGA (480 + 640 = 1120 gives 1);
            // smaller screens such as 240x320, summing to 560, get divisor 2.
            if (ScreenWidht + ScreenHeight > 800)
            {
                multipayer = 1;
                return;
            }
            multipayer = 2;
        }
        /// <summary>
        /// Divides with integer rounding toward zero: Size(2) is 1 on a 240x320 screen, and Size(5)
        /// is 2.
        /// </summary>
        public static int Size(int VGA_Size)
        {
            if (multipayer == 0)
            {
                DetectScreen();
            }
            return VGA_Size / multipayer;
        }
    }
}
