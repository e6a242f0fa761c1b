/*
 * Finds and clears Windows CE user notifications that belong to the built-in clock and carry this
 * program's alarm text. The search lists all notification handles and reads each notification into
 * a temporary unmanaged buffer. It then maps the header, trigger and type structures out of that
 * buffer and compares the launched application path and the dialog text. Clearing repeats the
 * search from the start after every removal until nothing matches.
 */
using System.Runtime.InteropServices;
using System;

namespace TouchAlarm.Helpers
{
    internal class NotificationManager
    {
        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool CeClearUserNotification(IntPtr hNotification);

        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool CeGetUserNotificationHandles(IntPtr[] rghNotifications, int cHandles, out int pcHandlesNeeded);
        
        [DllImport("Coredll")]
        private static extern bool CeGetUserNotification(IntPtr hNotification, int cBufferSize, out int pcBytesNeeded, IntPtr buffer);

        /// <summary>
        /// Uses sequential layout in Win32 SYSTEMTIME field order, so it can sit inside the trigger
        /// structure read from native memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SystemTime
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;

            [DllImport("CoreDLL.dll")]
            private static extern int FileTimeToSystemTime(ref Int64 lpFileTime, ref SystemTime lpSystemTime);
            [DllImport("CoreDLL.dll")]
            private static extern int FileTimeToLocalFileTime(ref Int64 lpFileTime, ref Int64 lpLocalFileTime);

            /// <summary>
            /// Converts through FILETIME: ToFileTime yields UTC, FileTimeToLocalFileTime shifts it
            /// to local, and the result holds local time; return codes are ignored, so a failed
            /// conversion leaves the zeroed struct.
            /// </summary>
            public static SystemTime FromDateTime(DateTime dateTime)
            {
                Int64 filetime = dateTime.ToFileTime();
                Int64 localFileTime = 0;
                FileTimeToLocalFileTime(ref filetime, ref localFileTime);
                SystemTime result = new SystemTime();
                FileTimeToSystemTime(ref localFileTime, ref result);
                return result;
            }

            /// <summary>
            /// Copies the DateTime fields directly, keeping whatever kind of time the value already
            /// holds.
            /// </summary>
            public static SystemTime FromDateTime2(DateTime dateTime)
            {
                SystemTime result = new SystemTime();
                result.wYear = (ushort)dateTime.Year;
                result.wMonth = (ushort)dateTime.Month;
                result.wDayOfWeek = (ushort)dateTime.DayOfWeek;
                result.wDay = (ushort)dateTime.Day;
                result.wHour = (ushort)dateTime.Hour;
                result.wMinute = (ushort)dateTime.Minute;
                result.wSecond = (ushort)dateTime.Second;
                result.wMilliseconds = (ushort)dateTime.Millisecond;
                return result;
            }
        }


        private enum NotificationType
        {
            CNT_EVENT = 1,
            CNT_TIME = 2,
            CNT_PERIOD = 3,
        }

        /// <summary>
        /// Bit flags that combine with |, with one bit per notification action.
        /// </summary>
        private enum NotificationFlags
        {
            PUN_LED = 0x00000001,
            PUN_VIBRATE = 0x00000002,
            PUN_DIALOG = 0x00000004,
            PUN_SOUND = 0x00000008,
            PUN_REPEAT = 0x00000010,
            PUN_PRIVATE = 0x00000020
        }

        /// <summary>
        /// Mirrors the native trigger structure; lpszApplication and lpszArguments point to Unicode
        /// strings inside the same buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct UserNotificationTrigger
        {
            public int dwSize;
            public NotificationType dwType;
            public int dwEvent;
            public IntPtr lpszApplication;
            public IntPtr lpszArguments;
            public SystemTime stStartTime;
            public SystemTime stEndTime;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct UserNotificationInfoHeader
        {
            public IntPtr hNotification;
            public int dwStatus;
            public IntPtr pcent;
            public IntPtr pceun;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct UserNotificationType
        {
            public NotificationFlags ActionFlags;
            public IntPtr pwszDialogTitle;
            public IntPtr pwszDialogText;
            public IntPtr pwszSound;
            public int nMaxSound;
            public int dwReserved;
        }

        private static void UnscheduleApplicationLaunch(string application, string dialogText)
        {
            // Searches again after each clear, so removed handles never need tracking; the loop
            // ends when a search finds no match.
            for (IntPtr unHandle = FindApplicationNotification(application, dialogText);
                 unHandle != IntPtr.Zero;
                 unHandle = FindApplicationNotification(application, dialogText))
            {
                CeClearUserNotification(unHandle);
            }
        }

        private static IntPtr FindApplicationNotification(string application, string dialogText)
        {
            // Starts with room for 100 handles, and needed reports the true count.
            IntPtr[] result = new IntPtr[100];
            int needed;

            // retrieve all handles
            CeGetUserNotificationHandles(result, result.Length, out needed);

            // A second call with an array of exactly needed entries picks up any handles beyond
            // the first 100.
            if (needed > result.Length)
            {
                // buffer was not big enough, apparently. Try again with the new buffer size
                result = new IntPtr[needed];
                CeGetUserNotificationHandles(result, result.Length, out needed);
            }

            for (int i = 0; i < needed; ++i)
            {
                UserNotificationInfoHeader header = new UserNotificationInfoHeader();
                UserNotificationType type = new UserNotificationType();
                UserNotificationTrigger trigger = new UserNotificationTrigger();

                IntPtr buffer = IntPtr.Zero;
                IntPtr handle = result[i];
                int size;

                // The first call, with a zero size, only reports the byte count; the second call
                // fills the allocated buffer.
                CeGetUserNotification(handle, 0, out size, buffer);
                buffer = Marshal.AllocHGlobal(size);
                CeGetUserNotification(handle, size, out size, buffer);

                header = (UserNotificationInfoHeader)Marshal.PtrToStructure(buffer, typeof(UserNotificationInfoHeader));


                // pcent and pceun point into the same buffer, so every string is copied out before
                // FreeHGlobal releases it.
                trigger = (UserNotificationTrigger)Marshal.PtrToStructure(header.pcent, typeof(UserNotificationTrigger));

                // When the notification has no type structure, type keeps its zeroed fields.
                if (header.pceun != IntPtr.Zero)
                {
                    type = (UserNotificationType)Marshal.PtrToStructure(header.pceun, typeof(UserNotificationType));
                }
                string title = Marshal.PtrToStringUni(type.pwszDialogTitle);
                string text = Marshal.PtrToStringUni(type.pwszDialogText);
                string app = Marshal.PtrToStringUni(trigger.lpszApplication);
                string args = Marshal.PtrToStringUni(trigger.lpszArguments);

                Marshal.FreeHGlobal(buffer);
                // Matches when the application path contains the given name, ignoring case, and
                // the dialog text contains dialogText; the first match is returned.
                if (app != null
                     && app.ToLower().IndexOf(application.ToLower()) != -1
                     && !String.IsNullOrEmpty(text)
                     && text.IndexOf(dialogText) != -1)
                {
                    return handle;
                }
            }
            return IntPtr.Zero;
        }

        public static void DeleteAlarmNotification()
        {
            // This text must equal the AlarmText that SystemManager.SetStandartAlarm writes.
            UnscheduleApplicationLaunch("Windows\\clock.exe", "Touch Alarm (Don't touch!)");
        }
    }
}
