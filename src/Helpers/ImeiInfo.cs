using System;
using System.Runtime.InteropServices;

namespace TouchAlarm.Helpers
{
    #region DataStructure

    /// <summary>
    /// LINEINITIALIZEEXPARAMS Phone Initialize Parameters
    /// </summary>
    struct LINEINITIALIZEEXPARAMS
    {
        public UInt32 dwTotalSize;
        public UInt32 dwNeededSize;
        public UInt32 dwUsedSize;
        public UInt32 dwOptions;
        public IntPtr hEvent;
        public IntPtr hCompletionPort;
        public UInt32 dwCompletionKey;
    };

    /// <summary>
    /// LINEEXTENSIONID Extension Identifier
    /// </summary>
    struct LINEEXTENSIONID
    {
        public IntPtr dwExtensionID0;
        public IntPtr dwExtensionID1;
        public IntPtr dwExtensionID2;
        public IntPtr dwExtensionID3;

    };

    /// <summary>
    /// LINEGENERALINFO General Phone Information
    /// </summary>
    struct LINEGENERALINFO
    {
        public Int32 dwTotalSize;
        public Int32 dwNeededSize;
        public Int32 dwUsedSize;
        public Int32 dwManufacturerSize;
        public Int32 dwManufacturerOffset;
        public Int32 dwModelSize;
        public Int32 dwModelOffset;
        public Int32 dwRevisionSize;
        public Int32 dwRevisionOffset;
        public Int32 dwSerialNumberSize;
        public Int32 dwSerialNumberOffset;
        public Int32 dwSubscriberNumberSize;
        public Int32 dwSubscriberNumberOffset;
    };
    #endregion


    /// <summary>
    /// Phone information.
    /// </summary>
    public class ImeiInfo
    {
        #region Memebers
        /// <summary>
        /// the manufacture.
        /// </summary>
        private string _manufacture = null;
        /// <summary>
        /// the model.
        /// </summary>
        private string _model = null;
        /// <summary>
        /// the revision.
        /// </summary>
        private string _revision = null;
        /// <summary>
        /// the IMEI number.
        /// </summary>
        private string _serialNumber = null;
        /// <summary>
        /// the SIM ID.
        /// </summary>
        private string _subscriberID = null;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the manufacture.
        /// </summary>
        public string Manufacture
        {
            get { return _manufacture; }
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public string Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Gets the revision.
        /// </summary>
        public string Revision
        {
            get { return _revision; }
        }

        /// <summary>
        /// Gets the IMEI(International Mobile Equipment Identity).
        /// </summary>
        public string IMEI
        {
            get { return _serialNumber; }
        }

        /// <summary>
        /// Gets the SIM ID.
        /// </summary>
        public string SubscriberID
        {
            get { return _subscriberID; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ImeiInfo"/> class.
        /// </summary>
        public ImeiInfo()
        {
            GetDeviceInfo();
        }

        /// <summary>
        /// Gets the device info.
        /// </summary>
        private void GetDeviceInfo()
        {

            //Call lineInitializeEx to initialize the application's use of TAPI.
            IntPtr hLine;
            Int32 dwNumDevs;
            UInt32 dwApiVersionHigh = 0x00020000;
            LINEINITIALIZEEXPARAMS exInitParams = new LINEINITIALIZEEXPARAMS();
            exInitParams.dwTotalSize = (UInt32)Marshal.SizeOf(exInitParams);
            exInitParams.dwNeededSize = exInitParams.dwTotalSize;
            exInitParams.dwUsedSize = exInitParams.dwUsedSize;
            exInitParams.dwOptions = 0x00000002;
            exInitParams.hEvent = IntPtr.Zero;
            exInitParams.hCompletionPort = IntPtr.Zero;

            Int32 returnValue = NativeTapi.lineInitializeEx(out hLine, IntPtr.Zero, IntPtr.Zero, null, out dwNumDevs, ref dwApiVersionHigh, ref exInitParams);
            if (returnValue != 0)
            {
                return;
            }

            //Call lineNegotiateAPIVersion to negotiate the API version to use for the line device.
            Int32 outVersion;
            UInt32 dwAPILowVersion = 0x00010004;
            UInt32 dwAPIHighVersion = 0x00020000;
            LINEEXTENSIONID LineExtensionID;

            returnValue = NativeTapi.lineNegotiateAPIVersion(hLine, 0, dwAPILowVersion, dwAPIHighVersion, out outVersion, out LineExtensionID);
            if (returnValue != 0)
            {
                return;
            }

            //Open the line device; lineOpen returns a handle to the open line device.
            IntPtr m_hLine = System.IntPtr.Zero;
            returnValue = NativeTapi.lineOpen(hLine, 0, out m_hLine, outVersion, 0, IntPtr.Zero, 0x00000002, 0x00000004, IntPtr.Zero);
            if (returnValue != 0)
            {
                return;
            }

            //Call lineGetGeneralInfo with the structure size in the first four bytes of the byte array; the next four bytes return the size needed for the whole data.

            //1. prepare the init data.
            Int32 dataSize = Marshal.SizeOf(new LINEGENERALINFO());
            byte[] bytes = new byte[dataSize];

            byte[] initData = BitConverter.GetBytes(dataSize);
            for (int i = 0; i < initData.Length; i++)
            {
                bytes[i] = initData[i];
            }

            returnValue = NativeTapi.lineGetGeneralInfo(m_hLine, bytes);
            Int32 neededSize = BitConverter.ToInt32(bytes, 4);
            bytes = new byte[neededSize];

            initData = BitConverter.GetBytes(neededSize);
            for (int i = 0; i < initData.Length; i++)
            {
                bytes[i] = initData[i];
            }

            returnValue = NativeTapi.lineGetGeneralInfo(m_hLine, bytes);
            if (returnValue != 0)
            {
                return;
            }

            //2. get the offset and size of specific value in the data structure

            Int32 size = BitConverter.ToInt32(bytes, 12);
            Int32 offset = BitConverter.ToInt32(bytes, 16);

            if (size > 0 && offset > 0)
            {
                _manufacture = System.Text.Encoding.Unicode.GetString(bytes, offset, size);
                _manufacture = _manufacture.Substring(0, _manufacture.IndexOf('\0'));
            }

            size = BitConverter.ToInt32(bytes, 20);
            offset = BitConverter.ToInt32(bytes, 24);

            if (size > 0 && offset > 0)
            {
                _model = System.Text.Encoding.Unicode.GetString(bytes, offset, size);
                _model = _model.Substring(0, _model.IndexOf('\0'));
            }

            size = BitConverter.ToInt32(bytes, 28);
            offset = BitConverter.ToInt32(bytes, 32);

            if (size > 0 && offset > 0)
            {
                _revision = System.Text.Encoding.Unicode.GetString(bytes, offset, size);
                _revision = _revision.Substring(0, _revision.IndexOf('\0'));
            }

            size = BitConverter.ToInt32(bytes, 36);
            offset = BitConverter.ToInt32(bytes, 40);

            if (size > 0 && offset > 0)
            {
                _serialNumber = System.Text.Encoding.Unicode.GetString(bytes, offset, size);
                _serialNumber = _serialNumber.Substring(0, _serialNumber.IndexOf('\0'));
            }

            size = BitConverter.ToInt32(bytes, 44);
            offset = BitConverter.ToInt32(bytes, 48);

            if (size > 0 && offset > 0)
            {
                _subscriberID = System.Text.Encoding.Unicode.GetString(bytes, offset, size);
                _subscriberID = _subscriberID.Substring(0, _subscriberID.IndexOf('\0'));
            }


            //Call lineClose to close the application handle, m_hLine, for an open line device. Resources allocated to the application's handle are deallocated.
            NativeTapi.lineClose(m_hLine);
            // Call lineShutdown to shut down the application's use of the Telephony Application Programming Interface (TAPI).
            NativeTapi.lineShutdown(hLine);
        }

        /// <summary>
        /// Native tapi functions.
        /// </summary>
        private class NativeTapi
        {
            [DllImport("coredll")]
            public static extern Int32 lineGetAddressCaps(IntPtr hLineApp, Int32 dwDeviceID,
           Int32 dwAddressID, Int32 dwAPIVersion, Int32 dwExtVersion,
           Byte[] lpAddressCaps);

            [DllImport("cellcore")]
            public static extern Int32 lineGetGeneralInfo(IntPtr hLine, Byte[] bytes);

            [DllImport("coredll")]
            public static extern Int32 lineInitializeEx(out IntPtr lpm_hLineApp, IntPtr hInstance,
           IntPtr lpfnCallback, String lpszFriendlyAppName, out Int32 lpdwNumDevs,
           ref UInt32 lpdwAPIVersion,
           ref LINEINITIALIZEEXPARAMS lpLineInitializeExParams);

            [DllImport("coredll")]
            public static extern Int32 lineNegotiateAPIVersion(IntPtr m_hLineApp, Int32 dwDeviceID,
           UInt32 dwAPILowVersion, UInt32 dwAPIHighVersion, out Int32 lpdwAPIVersion,
           out LINEEXTENSIONID lpExtensionID);

            [DllImport("coredll")]
            public static extern Int32 lineOpen(IntPtr m_hLineApp, Int32 dwDeviceID, out IntPtr lphLine, Int32 dwAPIVersion,
                 Int32 dwExtVersion, IntPtr dwCallbackInstance, Int32 dwPrivileges, Int32 dwMediaModes, IntPtr lpCallParams);

            [DllImport("coredll", EntryPoint = "lineClose")]
            public extern static Int32 lineClose(IntPtr hLine);

            [DllImport("coredll")]
            public static extern Int32 lineShutdown(IntPtr m_hLineApp);
        }
    }
}
