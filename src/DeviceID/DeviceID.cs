#if VERSION_1_8
/*
 * Supplies two device identifiers. GetDeviceID returns the IMEI through an ImeiInfo created on
 * first use and cached for later calls. GetOldDeviceID asks the hardware abstraction layer through
 * KernelIoControl and hex-formats the returned identifier bytes, growing its buffer when the
 * kernel reports it too small and throwing when the request is unsupported or fails otherwise.
 */
#endif
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Text;

namespace DeviceID
{
    public class DeviceID
    {
        // Returned by PInvoke.KernelIoControl when API not supported on device
        private const int ERROR_NOT_SUPPORTED = 50;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private static TouchAlarm.Helpers.ImeiInfo imeiInf = null;

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool KernelIoControl(
                    int dwIoControlCode, IntPtr lpInBuf, int nInBufSize, 
                    byte[] lpOutBuf, int nOutBufSize, ref int lpBytesReturned);

        private static int METHOD_BUFFERED = 0;
        private static int FILE_ANY_ACCESS = 0;
        private static int FILE_DEVICE_HAL = 0x00000101;
#if VERSION_1_8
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
#endif
        private static int IOCTL_HAL_GET_DEVICEID = ((FILE_DEVICE_HAL) << 16)
            | ((FILE_ANY_ACCESS) << 14 ) | (21<<2) | (METHOD_BUFFERED);

        public static string GetDeviceID()
        {
            if (imeiInf == null)
            {
                imeiInf = new TouchAlarm.Helpers.ImeiInfo();
            }

            return imeiInf.IMEI;
        }

        public static string GetOldDeviceID()
        {
#if VERSION_1_8
            byte[] outBuffer = new byte[20];
            int outBytesReturned;
            bool reachedEnd = false;
            int outSize = outBuffer.Length;
            // The first four bytes hold the buffer size, 20 on the first attempt.
            BitConverter.GetBytes(outSize).CopyTo(outBuffer, 0);
            outBytesReturned = 0;
#endif
            // We start with just 20 bytes, but this will be adjusted later
            byte[] outputBuffer = new byte[20];
            int bytesReturned;
            bool success = false;
    
            // Initialize the output buffer size
            int nOutBufferSize = outputBuffer.Length;

            BitConverter.GetBytes(nOutBufferSize).CopyTo(outputBuffer, 0);

            // Get the device id
            bytesReturned = 0;
            while (!success)
            {
                if (KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0, 
                                    outputBuffer, nOutBufferSize, ref bytesReturned))
                {
                    success = true;
                }
                else
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    switch (errorCode)
                    {
                        case ERROR_NOT_SUPPORTED:
                            throw new NotSupportedException("IOCTL_HAL_GET_DEVICEID is not supported on this device",
                                                            new Win32Exception(errorCode));
    
                        case ERROR_INSUFFICIENT_BUFFER:
#if VERSION_1_8
                            // On this error the first four bytes are read back as the required
                            // size; the buffer is reallocated at that size, and the size is
                            // written back before the retry.
                            outSize = BitConverter.ToInt32(outBuffer, 0);
                            outBuffer = new byte[outSize];
                            BitConverter.GetBytes(outSize).CopyTo(outBuffer, 0);
#endif
                            nOutBufferSize = BitConverter.ToInt32(outputBuffer, 0);
                            outputBuffer = new byte[nOutBufferSize];
                            BitConverter.GetBytes(nOutBufferSize).CopyTo(outputBuffer, 0);

                            break;
    
                        default:
                            throw new Win32Exception(errorCode, "Unexpected error");
                    }  
                }
            }
    
#if VERSION_1_8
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
#endif
            // Read the fields from the buffer
            int preambleOffset = BitConverter.ToInt32(outputBuffer, 4);
            int preambleLength = BitConverter.ToInt32(outputBuffer, 8);
            int postambleOffset = BitConverter.ToInt32(outputBuffer, 12);
            int postambleLength = BitConverter.ToInt32(outputBuffer, 16);

            StringBuilder stringBuilder = new StringBuilder();
            for (int i = preambleOffset; i < preambleOffset + preambleLength; i++)
            {
                stringBuilder.Append(string.Format("{0:X2}", outputBuffer[i]));
            }
            stringBuilder.Append("-");
            for (int i = postambleOffset; i < postambleOffset + postambleLength; i++)
            {
                stringBuilder.Append(string.Format("{0:X2}", outputBuffer[i]));
            }

            return stringBuilder.ToString();
        }

    }
}
