/*
 * Supplies two device identifiers. GetDeviceID returns the IMEI through an ImeiInfo created on
 * first use and cached for later calls. GetOldDeviceID asks the hardware abstraction layer through
 * KernelIoControl and hex-formats the returned identifier bytes, growing its buffer when the
 * kernel reports it too small and throwing when the request is unsupported or fails otherwise.
 */
#region Using
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using TouchAlarm.Helpers;
#endregion

namespace DeviceID
{
    public class DeviceID
    {
        private static ImeiInfo imeiInf = null;
        private static int METHOD_BUFFERED = 0;
        private static int FILE_ANY_ACCESS = 0;
        private static int FILE_DEVICE_HAL = 0x00000101;
        /// <summary>
        /// Packs device type, access, function 21 and method into one control code: (0x101 &lt;&lt;
        /// 16) | (0 &lt;&lt; 14) | (21 &lt;&lt; 2) | 0 gives 0x01010054.
        /// </summary>
        private static int IOCTL_HAL_GET_DEVICEID = ((FILE_DEVICE_HAL) << 16) | ((FILE_ANY_ACCESS) << 14) | ((21) << 2) | (METHOD_BUFFERED);
        private const int ERROR_NOT_SUPPORTED = 50;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        [DllImport("coredll.dll", EntryPoint = "KernelIoControl", SetLastError = true)]
        private static extern bool KernelIoControl(int dwIoControlCode, IntPtr lpInBuf, int nInBufSize,
            byte[] lpOutBuf, int nOutBufSize, ref int lpBytesReturned);

        /// <summary>
        /// Get device IMEI id.
        /// </summary>
        public static string GetDeviceID()
        {
            // Created on the first call only; every later call reads IMEI from the same instance.
            if (imeiInf == null)
                imeiInf = new ImeiInfo();

            return imeiInf.IMEI;
        }

        /// <summary>
        /// Get Old device id (Bad id).
        /// </summary>
        public static string GetOldDeviceID()
        {
            byte[] outBuffer = new byte[20];
            int outBytesReturned;
            bool reachedEnd = false;
            int outSize = outBuffer.Length;
            // The first four bytes hold the buffer size, 20 on the first attempt.
            BitConverter.GetBytes(outSize).CopyTo(outBuffer, 0);
            outBytesReturned = 0;

            while (!reachedEnd)
            {
                if (KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0, outBuffer,
                    outSize, ref outBytesReturned))
                {
                    reachedEnd = true;
                }
                else
                {
                    int error = Marshal.GetLastWin32Error();
                    switch (error)
                    {
                        case ERROR_NOT_SUPPORTED:
                            throw new NotSupportedException("IOCTL_HAL_GET_DEVICEID is not supported on this device", new Win32Exception(error));
                        case ERROR_INSUFFICIENT_BUFFER:
                            // On this error the first four bytes are read back as the required
                            // size; the buffer is reallocated at that size, and the size is
                            // written back before the retry.
                            outSize = BitConverter.ToInt32(outBuffer, 0);
                            outBuffer = new byte[outSize];
                            BitConverter.GetBytes(outSize).CopyTo(outBuffer, 0);
                            break;
                        default:
                            throw new Win32Exception(error, "Unexpected error");
                    }
                }
            }

            // Interpret the result.
            int deviceIdOffset = BitConverter.ToInt32(outBuffer, 4);
            // Together with the offset read just above, these give offset and length pairs for the
            // device part (bytes 4 to 11) and the platform part (bytes 12 to 19), both measured
            // from the buffer start.
            int deviceIdSize = BitConverter.ToInt32(outBuffer, 8);
            int platformIdOffset = BitConverter.ToInt32(outBuffer, 12);
            int platformIdSize = BitConverter.ToInt32(outBuffer, 16);
            StringBuilder deviceID = new StringBuilder();
            // Each byte becomes two uppercase hex digits and the parts are joined by a dash, so
            // device bytes 0A FF and platform byte 01 produce 0AFF-01.
            for (int i = deviceIdOffset; i < deviceIdOffset + deviceIdSize; i++)
            {
                deviceID.Append(string.Format("{0:X2}", outBuffer[i]));
            }
            deviceID.Append("-");
            for (int j = platformIdOffset; j < platformIdOffset + platformIdSize; j++)
            {
                deviceID.Append(string.Format("{0:X2}", outBuffer[j]));
            }

            return deviceID.ToString();
        }
    }
}
