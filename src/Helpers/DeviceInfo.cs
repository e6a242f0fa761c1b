/*
 * Describes the device for the statistics log: identifier, name, screen orientation, free space
 * in the program folder, maker and link.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TouchAlarm.Helpers
{
    public class DeviceInfo
    {
        public string DeviceID
        {
            // A null ID becomes an empty string, so callers always get a string.
            get { return global::DeviceID.DeviceID.GetDeviceID() ?? ""; }
        }

        public string Device
        {
            get { return Environment.MachineName; }
        }

        public long FreeSpace
        {
            // Opens the drive at the root of the program folder's path; AvailableFreeSpace is
            // given in bytes.
            get { return new DriveInfo(Path.GetPathRoot(SystemManager.GetProgrammPath())).AvailableFreeSpace; }
        }

        public string Man
        {
            get { return Environment.OSVersion.Platform.ToString(); }
        }

        public string DevLink
        {
            get { return ""; }
        }

        public string getScreenOrientation()
        {
            // Only a strictly wider screen counts as Landscape, so a square screen gives Portrait.
            return Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height ? "Landscape" : "Portrait";
        }
    }

    public class MemoryStatus
    {
        public static string GetMemoryInfo()
        {
            // Both figures are divided by 1024 as integers, dropping fractions of a KB;
            // GetTotalMemory(false) does not force a collection first.
            return "Memory: " + (Environment.WorkingSet / 1024) + " KB used, " + (GC.GetTotalMemory(false) / 1024) + " KB managed";
        }
    }
}
