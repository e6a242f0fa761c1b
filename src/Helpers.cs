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
#if VERSION_1_8
    class FMODCEPlayer
    {
        [DllImport("fmodce.dll")]
        public static extern IntPtr FSOUND_GetDriverName(int id);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_SetMixer(int mixer);
        [DllImport("fmodce.dll")]
        public static extern uint FSOUND_Sample_GetMode(IntPtr stream);
        [DllImport("fmodce.dll")]
        public static extern uint FSOUND_Stream_GetMode(IntPtr stream);        
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Sample_SetMode(IntPtr stream,uint mode);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Stream_SetMode(IntPtr stream, uint mode);        
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Stream_SetLoopCount(IntPtr stream, int count);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_SetLoopMode(int channel, uint loopmode);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Stream_SetLoopPoints(IntPtr stream, uint loopstart, uint loopend);        
        [DllImport("fmodce.dll")]
        public static extern void FSOUND_Sample_Free(IntPtr sptr);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Stream_Close(IntPtr stream);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Sample_SetDefaults(IntPtr sptr, int deffreq, int defvol, int defpan, int defpri);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Sample_Lock(IntPtr sptr, int offset, int length,IntPtr ptr1,IntPtr ptr2, IntPtr len1,IntPtr len2);
        [DllImport("fmodce.dll")]
        public static extern IntPtr FSOUND_Stream_GetSample(IntPtr fstream);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Stream_SetBufferSize(int ms);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Init(int mixrate, int maxsoftwarechannels, int flags);
        [DllImport("fmodce.dll")]
        public static extern int FSOUND_Stream_GetLength(IntPtr fstream);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_SetPaused(int channel, bool paused);
        [DllImport("fmodce.dll")]
        public static extern int FSOUND_Stream_GetLengthMs(IntPtr fstream);
        [DllImport("fmodce.dll")]
        public static extern uint FSOUND_Stream_GetPosition(IntPtr fstream);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_SetVolume(int channel, int vol);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_SetVolumeAbsolute(int channel, int vol);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Stream_SetTime(IntPtr stream, int ms);
        [DllImport("fmodce.dll")]
        public static extern IntPtr FSOUND_Stream_Open(IntPtr data , int mode, int offset, int length);
        [DllImport("fmodce.dll")]
        public static extern int FSOUND_Stream_Play(int channel, IntPtr fstream);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Stream_SetPosition(IntPtr fstream,uint position);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Stream_Stop(IntPtr fstream);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_SetBufferSize(int buferSize);
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_StopSound(int channel);
        [DllImport("fmodce.dll")]
        public static extern int FSOUND_GetError();
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Close();
        [DllImport("fmodce.dll")]
        public static extern bool FSOUND_Stream_SetEndCallback(IntPtr fstream, IntPtr callBack, IntPtr userData);

        public static IntPtr FMOD_getStream(String filename)
        {
            byte[] array = System.Text.Encoding.Default.GetBytes(filename.ToLower() + '\0');
            GCHandle fptr = GCHandle.Alloc(array, GCHandleType.Pinned);

            if (Environment.Version.Major == 1)
                return new IntPtr(fptr.AddrOfPinnedObject().ToInt32() + 4);
            return fptr.AddrOfPinnedObject();
                       
        }
        public static IntPtr FMOD_getStream_old(String filename)
        {
            // As in FMOD_getStream: the name ends in a NUL and stays pinned for the native stream.
            byte[] array = System.Text.Encoding.Default.GetBytes(filename + '\0');
            GCHandle fptr = GCHandle.Alloc(array, GCHandleType.Pinned);
            IntPtr ptr;
                        
            if (Environment.Version.Major == 1)
                ptr = new IntPtr(fptr.AddrOfPinnedObject().ToInt32() + 4);
            else 
                ptr = fptr.AddrOfPinnedObject();
            return ptr;
        }
    }


#endif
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
#if VERSION_1_8
        }

        public PictureType ImageType
        {
            set { 
                _imgType = value;
            }
        }

        public Picture(Control ParentControl)
        {
            _parentControl = ParentControl;

            _canvasForDraw = new PictureBox();
            _parentControl.Controls.Add(_canvasForDraw);
            _parentControl.Controls.SetChildIndex(_canvasForDraw, 0);
        }

        public Boolean Visible {
            get { return _visible; }
            set { _visible = value; }
        }

        public Rectangle Location
        {
            get { return _location; }
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {

        }

        public void MouseMove(object sender, MouseEventArgs e)
        {

        }

        public void MouseUp(object sender, MouseEventArgs e)
        {

        }

        public void RedrawAll()
        {
            _isChanged = true;
            Draw();
        }

        public Boolean Draw()
        {
            if (_isChanged)
            {
                using (Graphics g = Graphics.FromImage(_canvasForDraw.Image))
                {
                    g.DrawImage(_background, -_location.X, -_location.Y);
                    AlphaAPI.DrawImageTransparent(g, _img);
                }
                _isChanged = false;
                _isUpdated = true;
                return true;
            }
            return false;
        }

        public void Update()
        {
            if (_isUpdated)
            {
                _isUpdated = false;
                _canvasForDraw.Image = _canvasForDraw.Image;
                _canvasForDraw.Update();
            }
        }

        public void Show()
        {
            _canvasForDraw.Show();
        }

        public void Hide()
        {
            _canvasForDraw.Hide();
        }

        public Image GetImage()
        {
            return _canvasForDraw.Image;
        }

        public void Initialize()
        {
            _background = SkinManager.GetPicture(PictureType.Background);
            _img = SkinManager.GetPicture(_imgType);
            _location = SkinManager.Parametrs[_controlType].Location;

            _canvasForDraw.Location = _location.Location;
            _canvasForDraw.Height = _location.Height;
            _canvasForDraw.Width = _location.Width;
			if (_canvasForDraw.Image == null || ((_canvasForDraw.Image).Size != _location.Size))
			{
				if (_canvasForDraw.Image != null)
				{
					_canvasForDraw.Image.Dispose();
					_canvasForDraw.Image = null;
				}
                _canvasForDraw.Image = new Bitmap(_location.Width, _location.Height);
			}
            System.GC.Collect();
        }

        public void Dispose()
        {
            _background = null;
            _img = null;
            _canvasForDraw.Image.Dispose();
            _parentControl.Controls.Remove(_canvasForDraw);
            _canvasForDraw.Dispose();
        }
    }
}
#endif
