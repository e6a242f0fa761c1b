using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using System.Globalization;
using TouchAlarm;
using Microsoft.WindowsMobile.Status;
using System.Runtime.InteropServices;
using System.Drawing;

namespace TouchAlarm
{
    /// <summary>
    /// Класс, отвечающий за логирование действий
    /// </summary>
    public class Loger
    {
        private static FileStream data;
        private static StreamWriter writer;
        private static long time;
        private static Boolean _start_log = false;

        public static void StartLog()
        {
            _start_log = false;
            try
            {
                String data_str = "";
                FileInfo file = new FileInfo(SystemManager.GetProgrammPath() + "\\statistic.txt");
                if (file.Exists && file.Length > 1024 * 1024) file.Delete();
                if (!File.Exists(SystemManager.GetProgrammPath() + "\\statistic.txt")) data_str = GetDataForLog();
                data = new FileStream(SystemManager.GetProgrammPath() + "\\statistic.txt", FileMode.Append, FileAccess.Write);
                writer = new StreamWriter(data);
                if(!String.IsNullOrEmpty(data_str)) writer.Write(data_str);
                writer.Write("\r\n Version: " + SettingManager.Version);
                writer.Write("\r\n" + TouchAlarm.Helpers.MemoryStatus.GetMemoryInfo());
                writer.Write("\r\n" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + "\tSTART session\r\n");
                writer.Flush();
                time = DateTime.Now.Ticks;
                _start_log = true;
            }
            catch
            {
                //нет логов
                //Нет записи!!!
            }
        }

        public static void writeToLog(String str)
        {
            try
            {
                if (_start_log)
                {
                    writer.Write(((DateTime.Now.Ticks - time) / 10000000).ToString() + "\t" + str + "\r\n");
                }
            }
            catch
            {
                //нет логов
                //Нет записи!!!
            }
        }

        public static void StopLog()
        {
            try
            {
                if (_start_log)
                {
                    writer.WriteLine(((DateTime.Now.Ticks - time) / 10000000).ToString() + "\tSTOP session");
                    writer.Flush();
                    writer.Close();
                    data.Close();
                }
            }
            catch
            {
                //нет логов
                //Нет записи!!!
            }
        }

        //Имя устройства, установленное владельцем        
        private static String getOwnerName()
        {
            return SystemState.OwnerName;
        }

        private static String GetDataForLog()
        {
            TouchAlarm.Helpers.DeviceInfo info = new TouchAlarm.Helpers.DeviceInfo();
            String deviceId = info.DeviceID;
            RegionInfo regionInfo = new RegionInfo(CultureInfo.CurrentCulture.LCID);
            String region = regionInfo.EnglishName;

            //DeviceID
            String data = "Device:\"" + deviceId.TrimEnd('\0', ' ') + " [" + info.Device + "]\"";


            try
            {

                data += "\r\nDeviceID:" + DeviceID.DeviceID.GetDeviceID();
                data += "\r\nDeviceName:" + System.Net.Dns.GetHostName();
                data += "\r\nOwnerName:" + getOwnerName();
                data += "\r\nRegion:" + region;
                data += "\r\nProgrammPath:" + SystemManager.GetProgrammPath();
                data += "\r\nProgrammSetupDate:" + SettingManager.SetupDate.ToShortDateString();
                data += TouchAlarm.Helpers.MemoryStatus.GetMemoryInfo();
            }
            catch { }

            //.NET Version
            String net = Environment.Version.ToString();
            //WindowsMobile version
            String wmobileVer = Environment.OSVersion.Platform + "_" + Environment.OSVersion.Version.ToString();

            //resolution
            String res = Screen.PrimaryScreen.Bounds.Width + "x" + Screen.PrimaryScreen.Bounds.Height;
            data += "\r\nNET:" + net + " " +
                "\r\nWindowsMobileOS:" + wmobileVer + " " +
                "\r\nResolution:" + res + " " +
                "\r\nSRotate:" + info.getScreenOrientation() + " " +
                "\r\nFreeSpaces: " + info.FreeSpace + " " +
                "\r\nManufacturer:" + info.Man + " " +
                "\r\nDevLink:" + info.DevLink + " " +
                "\r\nClientVersion:" + SettingManager.Version + " \r\n";
            return data;
        }
    }
}
