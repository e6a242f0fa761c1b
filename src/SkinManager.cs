/*
 * Loads, scales and caches the bitmaps and colours of the current skin. Init fills a
 * name-to-folder table from two registry keys, drops cached images and builds a fresh Skin, whose
 * ControlsParam supplies layouts and options. Init must run before anything reads Parametrs.
 * GetPicture is the entry point for images: on first request LoadPicture dispatches to a loader,
 * which reads PNGs through LoadImage, scales them with ResizePicture and stores them in
 * _pictureList. Related images are loaded together, and any failure while loading ends the
 * application.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace TouchAlarm
{
    public partial class SkinManager
    {
        public static string GetSkinPath()
        {
            if (!SkinManager._skinList.ContainsKey(SettingManager.Skin))
            {
                SettingManager.Skin = "Default";
            }
            if ((!SkinManager._skinList.ContainsKey(SettingManager.Skin)) && SkinManager._skinList.Count > 0)
            {
                foreach(KeyValuePair<string, string> item in SkinManager._skinList)
                {
                    SettingManager.Skin = item.Key;
                    break;
                }
            }
            return SkinManager._skinList[SettingManager.Skin];
        }

        public static List<string> GetSkinList()
        {
            List<string> result = new List<string>();
            foreach (KeyValuePair<string, string> item in SkinManager._skinList)
            {
                result.Add(item.Key);
            }
            return result;
        }

        private static Skin _skin;
        private static Dictionary<PictureType, Bitmap> _pictureList = new Dictionary<PictureType, Bitmap>();
        private static Dictionary<string, string> _skinList = new Dictionary<string, string>();
        private static List<Bitmap> _digitsShadowList = null;

        public static void Init()
        {
            SkinManager._skinList.Clear();

            RegistryKey skins = Registry.CurrentUser.CreateSubKey(@"Software\JalnoVex\Touch Alarm\Skin");
            if (skins.GetValue("Default") == null)
            {
                // As the installer does: the Default skin shipped in the program folder.
                skins.SetValue("Default", SystemManager.GetProgrammPath() + @"\Skins\Default");
            }
            String[] values = skins.GetValueNames();
            foreach (string value in values)
            {
                _skinList.Add(value.Replace("\0",""), ((string)skins.GetValue(value)).Replace("\0", ""));
            }
            skins.Close();
            skins = Registry.CurrentUser.CreateSubKey(@"Software\JalnoVex\Touch Alarm Skin");
            values = skins.GetValueNames();
            foreach (string value in values)
            {
                if (!_skinList.ContainsKey(value.Replace("\0", "")))
                    _skinList.Add(value.Replace("\0", ""), ((string)skins.GetValue(value)).Replace("\0", ""));
            }
            skins.Close();

            SkinManager._pictureList.Clear();
            if (_digitsShadowList!=null)
            {
                foreach (Bitmap item in _digitsShadowList)
                {
                    item.Dispose();
                }
                _digitsShadowList.Clear();
            }
            _digitsShadowList = null;
            _skin = new Skin();
            _skin.Init();
            GC.Collect();
        }

        public static Dictionary<ControlsType, Skin.ControlParam> Parametrs
        {
            get { return _skin.ControlsParam; }
        }

        public static bool HaveDownSkin()
        {
            return Parametrs.ContainsKey(ControlsType.HeaderClockDown);
        }

        private static Bitmap LoadImage(string path)
        {
            switch (ScreenManager.DeviceResolution)
            {
                case ScreenType.Square:
                    if (File.Exists(GetSkinPath()+@"\S"+path))
                        return new Bitmap((GetSkinPath()+@"\S"+path).Replace('\\', Path.DirectorySeparatorChar));
                    break;
                case ScreenType.Wide:
                    if (File.Exists(GetSkinPath() + @"\W" + path))
                        return new Bitmap((GetSkinPath() + @"\W" + path).Replace('\\', Path.DirectorySeparatorChar));
                    break;
            }
            return new Bitmap((GetSkinPath()+path).Replace('\\', Path.DirectorySeparatorChar));
        }

        public static Bitmap ResizePicture(Bitmap bmp)
        {
            if (ScreenManager.Size(2)==2)
            {
                return bmp;
            }
            Bitmap res = new Bitmap(ScreenManager.Size(bmp.Width),ScreenManager.Size(bmp.Height));
            using (Graphics g = Graphics.FromImage(res))
                g.DrawImage(bmp, new Rectangle(0, 0, res.Width, res.Height), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
            bmp.Dispose();
            return res;
        }

        private static void LoadPicture(PictureType type, int param)
        {
            if (_pictureList.ContainsKey(type))
                _pictureList.Remove(type);
            switch (type)
            {
                case PictureType.Background:
                    LoadBackground(param);
                    break;
                case PictureType.ShadowBackground:
                    LoadShadowBackground(param);
                    break;
                case PictureType.DigitsLeft:
                    LoadDigitsLeft(param);
                    break;
                case PictureType.DigitsRight:
                    LoadDigitsRight(param);
                    break;
                case PictureType.DigitsNumber:
                    LoadDigitsNumber(param);
                    break;
                case PictureType.DigitsNumberUnderGlass:
                    LoadDigitsNumber(param);
                    break;
                case PictureType.Head:
                    LoadHeader(param);
                    break;
                case PictureType.SettingsBtn:
                    LoadSettingsBtn(param);
                    break;
                case PictureType.SettingsBtnPushed:
                    LoadSettingsBtn(param);
                    break;
                case PictureType.CloseBtn:
                    LoadCloseBtn(param);
                    break;
                case PictureType.CloseBtnPushed:
                    LoadCloseBtn(param);
                    break;
                case PictureType.BackBtn:
                    LoadBackBtn(param);
                    break;
                case PictureType.BackBtnPushed:
                    LoadBackBtn(param);
                    break;
                case PictureType.ListButtonLeft:
                    LoadListButtonLeft(param);
                    break;
                case PictureType.ListButtonRight:
                    LoadListButtonRight(param);
                    break;
                case PictureType.ListButtonCenter:
                    LoadListButtonCenter(param);
                    break;
                case PictureType.CheckBoxOn:
                    LoadCheckBox(param);
                    break;
                case PictureType.CheckBoxOff:
                    LoadCheckBox(param);
                    break;
                case PictureType.ListBtn:
                    LoadListBtn(param);
                    break;
                case PictureType.ListBtnDown:
                    LoadListBtn(param);
                    break;
                case PictureType.ListSelectOn:
                    LoadListSelectOn(param);
                    break;
                case PictureType.Slider:
                    LoadSlider(param);
                    break;
                case PictureType.Arrow:
                    LoadArrow(param);
                    break;
                case PictureType.Clock:
                    LoadClock(param);
                    break;
                case PictureType.ClockMini:
                    LoadClock(param);
                    break;
                case PictureType.DigBtn:
                    LoadDigBtn(param);
                    break;
                case PictureType.DigBtnPushed:
                    LoadDigBtn(param);
                    break;
                case PictureType.Dir:
                    LoadDir(param);
                    break;
                case PictureType.ActiveAlarm:
                    LoadAlarm(param);
                    break;
                case PictureType.PassiveAlarm:
                    LoadAlarm(param);
                    break;
                case PictureType.BtnSnooze:
                    LoadSnooze(param);
                    break;
                case PictureType.BtnSnoozePuched:
                    LoadSnooze(param);
                    break;
                case PictureType.BtnPurchase:
                    LoadPurchase(param);
                    break;
                case PictureType.BtnPurchasePuched:
                    LoadPurchase(param);
                    break;
                case PictureType.BtnMoreSnooze:
                    LoadSnooze(param);
                    break;
                case PictureType.BtnMoreSnoozePuched:
                    LoadSnooze(param);
                    break;
                case PictureType.RollBack:
                    LoadRollBack(param);
                    break;
                case PictureType.MinuteLabel:
                    LoadMinLabel(param);
                    break;
                case PictureType.HourLabel:
                    LoadHourLabel(param);
                    break;
            }
        }

        private static void LoadMinLabel(int param)
        {
            SkinManager._pictureList.Add(PictureType.MinuteLabel, SkinManager.ResizePicture(LoadImage(@"\lblMin.png")));
        }

        private static void LoadHourLabel(int param)
        {
            SkinManager._pictureList.Add(PictureType.HourLabel, SkinManager.ResizePicture(LoadImage(@"\lblHour.png")));
        }

        private static void LoadRollBack(int param)
        {
            SkinManager._pictureList.Add(PictureType.RollBack, SkinManager.ResizePicture(LoadImage(@"\rollBack.png")));
        }

        private static void LoadDigitsNumber(int param)
        {
            SkinManager._pictureList.Add(PictureType.DigitsNumber, SkinManager.ResizePicture(LoadImage(@"\digits.png")));
            SkinManager._pictureList.Add(PictureType.DigitsNumberUnderGlass, SkinManager.ResizePicture(LoadImage(@"\glassdigits.png")));
        }

        private static void LoadPurchase(int param)
        {
            SkinManager._pictureList.Add(PictureType.BtnPurchase,SkinManager.ResizePicture(LoadImage(@"\btnPurchase.png")));
            SkinManager._pictureList.Add(PictureType.BtnPurchasePuched,SkinManager.ResizePicture(LoadImage(@"\btnPurchasePushed.png")));
        }

        private static void LoadSnooze(int param)
        {
            SkinManager._pictureList.Add(PictureType.BtnSnooze,SkinManager.ResizePicture(LoadImage(@"\btnSnooze.png")));
            SkinManager._pictureList.Add(PictureType.BtnSnoozePuched,SkinManager.ResizePicture(LoadImage(@"\btnSnoozePushed.png")));
            SkinManager._pictureList.Add(PictureType.BtnMoreSnooze,SkinManager.ResizePicture(LoadImage(@"\btnSnoozeMore.png")));
            SkinManager._pictureList.Add(PictureType.BtnMoreSnoozePuched, SkinManager.ResizePicture(LoadImage(@"\btnSnoozeMorePushed.png")));
        }

        private static void LoadAlarm(int param)
        {
            SkinManager._pictureList.Add(PictureType.ActiveAlarm,SkinManager.ResizePicture(LoadImage(@"\active_alarm.png")));
            SkinManager._pictureList.Add(PictureType.PassiveAlarm,SkinManager.ResizePicture(LoadImage(@"\passive_alarm.png")));
        }

        private static void LoadDir(int param)
        {
            SkinManager._pictureList.Add(PictureType.Dir,SkinManager.ResizePicture(LoadImage(@"\Dir.png")));
        }

        private static void LoadDigBtn(int param)
        {
            SkinManager._pictureList.Add(PictureType.DigBtn,SkinManager.ResizePicture(LoadImage(@"\btnDig.png")));
            SkinManager._pictureList.Add(PictureType.DigBtnPushed,SkinManager.ResizePicture(LoadImage(@"\btnDigPushed.png")));
        }

        private static void LoadSettingsBtn(int param)
        {
            SkinManager._pictureList.Add(PictureType.SettingsBtn, SkinManager.ResizePicture(LoadImage(@"\btnSettings.png")));
            SkinManager._pictureList.Add(PictureType.SettingsBtnPushed, SkinManager.ResizePicture(LoadImage(@"\btnSettingsPushed.png")));
        }

        private static void LoadClock(int param)
        {
            SkinManager._pictureList.Add(PictureType.Clock, SkinManager.ResizePicture(LoadImage(@"\clock.png")));
            SkinManager._pictureList.Add(PictureType.ClockMini, SkinManager.ResizePicture(LoadImage(@"\clock_mini.png")));
        }

        private static void LoadArrow(int param)
        {
            SkinManager._pictureList.Add(PictureType.Arrow, SkinManager.ResizePicture(LoadImage(@"\arrow.png")));
        }

        private static void LoadSlider(int param)
        {
            SkinManager._pictureList.Add(PictureType.Slider, SkinManager.ResizePicture(LoadImage(@"\slider.png")));
        }

        private static void LoadShadowBackground(int param)
        {
            Bitmap back = SkinManager.GetPicture(PictureType.Background);
            if (SkinManager.Parametrs.ContainsKey(ControlsType.BackgroundShadow) && !SkinManager.Parametrs[ControlsType.BackgroundShadow].BoolParam)
            {
                SkinManager._pictureList.Add(PictureType.ShadowBackground, back);
            }
            else
            {
                Bitmap BlackBMP = new Bitmap(back);
                using (Graphics g = Graphics.FromImage(BlackBMP))
                    g.Clear(Color.Black);
                Bitmap dark = new Bitmap(back);
                using (Graphics g = Graphics.FromImage(dark))
                    AlphaAPI.DrawAlpha(g, BlackBMP, new Point(), 160);
                BlackBMP.Dispose();
                SkinManager._pictureList.Add(PictureType.ShadowBackground, dark);
            }
        }

        private static void LoadBackBtn(int param)
        {
            SkinManager._pictureList.Add(PictureType.BackBtn, SkinManager.ResizePicture(LoadImage(@"\btnBack.png")));
            SkinManager._pictureList.Add(PictureType.BackBtnPushed, SkinManager.ResizePicture(LoadImage(@"\btnBackPuched.png")));
        }

        private static void LoadListSelectOn(int param)
        {
            SkinManager._pictureList.Add(PictureType.ListSelectOn,SkinManager.ResizePicture(LoadImage(@"\yes.png")));
        }

        private static void LoadListBtn(int param)
        {
            SkinManager._pictureList.Add(PictureType.ListBtn,SkinManager.ResizePicture(LoadImage(@"\move.png")));
            SkinManager._pictureList.Add(PictureType.ListBtnDown,SkinManager.ResizePicture(LoadImage(@"\move_pushed.png")));
        }

        private static void LoadCheckBox(int param)
        {
            SkinManager._pictureList.Add(PictureType.CheckBoxOn,SkinManager.ResizePicture(LoadImage(@"\on.png")));
            SkinManager._pictureList.Add(PictureType.CheckBoxOff,SkinManager.ResizePicture(LoadImage(@"\off.png")));
        }

        private static void LoadListButtonCenter(int param)
        {
            Bitmap c = LoadImage(@"\c.png");
            Bitmap tmp = new Bitmap(param, c.Height);
            Graphics g = Graphics.FromImage(tmp);
            for (int i = 0; i < param; i += c.Width)
            {
                g.DrawImage(c, i, 0);
            }
            g.Dispose();
            c.Dispose();
            SkinManager._pictureList.Add(PictureType.ListButtonCenter, ResizePicture(tmp));
        }

        private static void LoadListButtonRight(int param)
        {
            SkinManager._pictureList.Add(PictureType.ListButtonRight, SkinManager.ResizePicture(LoadImage(@"\r.png")));
        }

        private static void LoadListButtonLeft(int param)
        {
            SkinManager._pictureList.Add(PictureType.ListButtonLeft, SkinManager.ResizePicture(LoadImage(@"\l.png")));
        }

        private static void LoadCloseBtn(int param)
        {
            SkinManager._pictureList.Add(PictureType.CloseBtn,SkinManager.ResizePicture(LoadImage(@"\btnClose.png")));
            SkinManager._pictureList.Add(PictureType.CloseBtnPushed,SkinManager.ResizePicture(LoadImage(@"\btnClosePush.png")));
        }

        private static void LoadHeader(int param)
        {
            if (SettingManager.DownHeader)
            {
                SkinManager._pictureList.Add(PictureType.Head, SkinManager.ResizePicture(LoadImage(@"\headerD.png")));
            }
            else
            {
                SkinManager._pictureList.Add(PictureType.Head, SkinManager.ResizePicture(LoadImage(@"\header.png")));
            }
        }

        private static void LoadBackground(int param)
        {
            SkinManager._pictureList.Add(PictureType.Background, SkinManager.ResizePicture(LoadImage(@"\back.png")));
        }

        private static void LoadDigitsRight(int param)
        {
            Bitmap center = LoadImage(@"\rightcenter.png");
            Bitmap right = LoadImage(@"\right.png");
            Bitmap dig = new Bitmap(center.Width, param);
            Graphics g = Graphics.FromImage(dig);
            for (int i = 0; i < param; i += 2)
            {
                g.DrawImage(right, 0, i);
            }
            g.DrawImage(center, 0, (param - center.Height) / 2);
            g.Dispose();
            center.Dispose();
            right.Dispose();
            SkinManager._pictureList.Add(PictureType.DigitsRight,SkinManager.ResizePicture(dig));
        }

        private static void LoadDigitsLeft(int param)
        {
            Bitmap center = LoadImage(@"\leftcenter.png");
            Bitmap left = LoadImage(@"\left.png");
            Bitmap dig = new Bitmap(center.Width, param);
            Graphics g = Graphics.FromImage(dig);
            for (int i = 0; i < param; i += 2)
            {
                g.DrawImage(left, 0, i);
            }
            g.DrawImage(center, 0, (param - center.Height) / 2);
            g.Dispose();
            center.Dispose();
            left.Dispose();
            SkinManager._pictureList.Add(PictureType.DigitsLeft,SkinManager.ResizePicture(dig));
        }

        public static string GetClockNumberPath(int num)
        {
            if (num<0)
            {
                return SkinManager.GetSkinPath() + string.Format(@"\Clock\colon.png");
            }
            if (File.Exists(SkinManager.GetSkinPath() + string.Format(@"\Clock\{0}.png", num)))
            {
                return GetSkinPath() + string.Format(@"\Clock\{0}.png", num);
            }
            else
            {
                return _skinList["Default"]+string.Format(@"\Clock\{0}.png", num);
            }
        }

        public static Bitmap GetPicture(PictureType type)
        {
            return GetPicture(type, -1);
        }

        public static Bitmap GetPicture(PictureType type, int param)
        {
            try
            {
                if ((!SkinManager._pictureList.ContainsKey(type)) || (SkinManager._pictureList[type] == null))
                {
                    SkinManager.LoadPicture(type, param * 2 / ScreenManager.Size(2));
                }
                return SkinManager._pictureList[type];
            }
            catch (Exception exc)
            {
                SlideController.StopAnimation();
                Loger.writeToLog(exc.Message);
                Loger.writeToLog(exc.StackTrace);
                Loger.StopLog();
                Application.Exit();
            }
            return null;
        }

        public static List<Bitmap> GetDigitsShadowList(Bitmap dig, int ShadowsCount)
        {
            if (_digitsShadowList == null)
            {
                Graphics g = Graphics.FromImage(dig);
                Bitmap blk = new Bitmap(dig.Width, dig.Height);
                Graphics g1 = Graphics.FromImage(blk);
                g1.Clear(Color.Black);
                _digitsShadowList = new List<Bitmap>();
                for (int i = 1; i <= ShadowsCount; i++)
                {
                    Bitmap tmp = new Bitmap(dig);
                    using (Graphics gt = Graphics.FromImage(tmp))
                        AlphaAPI.DrawAlpha(gt, blk, new Point(0, 0), (byte)(255 - (255 / ShadowsCount) * i));
                    _digitsShadowList.Add(tmp);
                }
                g.Dispose();
                g1.Dispose();
                blk.Dispose();
            }
            return _digitsShadowList;
        }

        public static List<Bitmap> GetWatingList()
        {
            List<Bitmap> res = new List<Bitmap>();
            for (int i = 1; i < 9; i++)
            {
                res.Add(ResizePicture(LoadImage(string.Format(@"\star{0}.png", i.ToString()))));
            }
            return res;
        }

        public static Color TransparentColor
        {
            get { return Color.FromArgb(255, 0, 255); }
        }

        public static Color ScrollBorderColor
        {
            get
            {
                if (SkinManager.Parametrs.ContainsKey(ControlsType.ScrollBorderColor))
                {
                    return SkinManager.Parametrs[ControlsType.ScrollBorderColor].Color;
                }
                else
                {
                    return Color.Black;
                }
            }
        }

        public static Color ScrollColor
        {
            get
            {
                if (SkinManager.Parametrs.ContainsKey(ControlsType.ScrollColor))
                {
                    return SkinManager.Parametrs[ControlsType.ScrollColor].Color;
                }
                else
                {
                    return Color.Gray;
                }
            }
        }

        public static Color ScrollBackColor
        {
            get
            {
                if (SkinManager.Parametrs.ContainsKey(ControlsType.ScrollBackColor))
                {
                    return SkinManager.Parametrs[ControlsType.ScrollBackColor].Color;
                }
                else
                {
                    return Color.White;
                }
            }
        }

        static Bitmap tmpBmp = null;
    }
}
