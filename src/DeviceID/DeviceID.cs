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
                            nOutBufferSize = BitConverter.ToInt32(outputBuffer, 0);
                            outputBuffer = new byte[nOutBufferSize];
                            BitConverter.GetBytes(nOutBufferSize).CopyTo(outputBuffer, 0);

                            break;
    
                        default:
                            throw new Win32Exception(errorCode, "Unexpected error");
                    }  
                }
            }
    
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
