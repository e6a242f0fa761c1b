using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace TouchAlarm
{
    public partial class SkinManager
    {
#if VERSION_1_8
        /// <summary>
        /// Caches loaded images by picture type. Entries stay until Init clears the table or
        /// LoadPicture replaces one. The bitmaps handed out from here are shared by every caller.
        /// </summary>
        private static Dictionary<PictureType, Bitmap> _pictureList = new Dictionary<PictureType, Bitmap>();
        /// <summary>
        /// Maps skin name to folder path. Init fills it from the registry and strips embedded null
        /// characters from both name and path.
        /// </summary>
        private static Dictionary<String, String> _skinList = new Dictionary<string, string>();
        /// <summary>
        /// Holds shadowed copies of the digits image built by GetDigitsShadowList. Null means they
        /// have not been built yet.
        /// </summary>
        private static List<Bitmap> _digitsShadowList = null;
        private static Skin _skin;

        /// <summary>
        /// Resolves the folder of the selected skin and repairs SettingManager.Skin when it names
        /// an unknown skin. It falls back first to "Default", then to the first pair the dictionary
        /// enumerates, and writes the repaired name back to the setting. With an empty table the
        /// final lookup throws KeyNotFoundException. Every image load calls this method.
        /// </summary>
        public static String GetSkinPath()
        {
            if (!_skinList.ContainsKey(SettingManager.Skin))
                SettingManager.Skin = "Default";
            if (!_skinList.ContainsKey(SettingManager.Skin) && _skinList.Count > 0)
                foreach (KeyValuePair<String, String> pair in _skinList)
                {
                    SettingManager.Skin = pair.Key;
                    break;
                }
            return _skinList[SettingManager.Skin];
        }

        /// <summary>
        /// Returns the skin names only, in the dictionary's enumeration order, as a new list on
        /// each call.
        /// </summary>
        public static List<String> GetSkinList()
        {
            List<String> list = new List<string>();
            foreach (KeyValuePair<String, String> pair in _skinList)
                list.Add(pair.Key);
            return list;
        }

        /// <summary>
        /// Must run before Parametrs, GetPicture or any colour property is used, because they all
        /// read _skin. CreateSubKey opens each key or creates it empty, so a missing key simply
        /// contributes no skins.
        /// </summary>
        public static void Init()
        {
            _skinList.Clear();
            RegistryKey keyOld = Registry.CurrentUser.CreateSubKey(@"\Software\JalnoVex\Touch Alarm\Skin");
            // The first key's entries are added unconditionally. When a name appears in both keys,
            // the first key's folder is kept, because the second loop skips names already present.
            foreach (String keyName in keyOld.GetValueNames())
            {
                _skinList.Add(keyName.Replace("\0", ""), ((String)keyOld.GetValue(keyName)).Replace("\0", ""));
            }
            keyOld.Close();
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"\Software\JalnoVex\Touch Alarm Skin");
            foreach (String keyName in key.GetValueNames())
            {
                if (!_skinList.ContainsKey(keyName))
                {
                    _skinList.Add(keyName.Replace("\0", ""), ((String)key.GetValue(keyName)).Replace("\0", ""));
                }
            }
            key.Close();
            // Clearing the cache makes every picture reload from the newly chosen skin on its next
            // request. The shadow bitmaps are disposed and the list is set to null, so
            // GetDigitsShadowList rebuilds it.
            _pictureList.Clear();
            if (_digitsShadowList != null)
            {
                foreach (Bitmap bmp in _digitsShadowList)
                    bmp.Dispose();
                _digitsShadowList.Clear();
            }
            _digitsShadowList = null;
            _skin = new Skin();
            _skin.Init();
            GC.Collect();
        }

        /// <summary>
        /// Throws NullReferenceException until Init has created _skin.
        /// </summary>
        public static Dictionary<ControlsType, Skin.ControlParam> Parametrs { get { return _skin.ControlsParam; } }

        public static bool HaveDownSkin()
        {
            return Parametrs.ContainsKey(ControlsType.HeaderClockDown);
        }

        /// <summary>
        /// Because path starts with a backslash, a resolution-specific variant lives in a subfolder
        /// named S or W. Example: with skin folder \Skins\Blue on a square screen, \back.png is
        /// first tried as \Skins\Blue\S\back.png and, if that is absent, loaded from
        /// \Skins\Blue\back.png. Other resolutions go straight to the shared file. A missing shared
        /// file makes the Bitmap constructor throw.
        /// </summary>
        private static Bitmap LoadImage(String path)
        {
            switch (ScreenManager.DeviceResolution)
            {
                case ScreenType.Square:
                    if (File.Exists(GetSkinPath() + @"\" + "S" + path))
                        return new Bitmap(GetSkinPath() + @"\" + "S" + path);
                    break;
                case ScreenType.Wide:
                    if (File.Exists(GetSkinPath() + @"\" + "W" + path))
                        return new Bitmap(GetSkinPath() + @"\" + "W" + path);
                    break;
            }
            return new Bitmap(GetSkinPath() + path);
        }

        /// <summary>
        /// When ScreenManager.Size(2) returns 2, the input is returned unchanged. Otherwise a new
        /// bitmap sized Size(width) by Size(height) is drawn from it and the input is disposed.
        /// Callers must therefore keep only the returned bitmap.
        /// </summary>
        public static Bitmap ResizePicture(Bitmap bmp)
        {
            if (ScreenManager.Size(2) == 2)
                return bmp;
            Bitmap bmp1 = new Bitmap(ScreenManager.Size(bmp.Width), ScreenManager.Size(bmp.Height));
            Graphics gr = Graphics.FromImage(bmp1);
            gr.DrawImage(bmp, new Rectangle(0, 0, bmp1.Width, bmp1.Height), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
            bmp.Dispose();
            return bmp1;
        }

        /// <summary>
        /// Any entry for the requested type is removed first, because the loaders use
        /// Dictionary.Add, which throws on an existing key. Many loaders fill two or four related
        /// types at once, so the first request for CloseBtnPushed also caches CloseBtn. Only the
        /// loaders that build images to a size read param.
        /// </summary>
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
            _pictureList.Add(PictureType.MinuteLabel, ResizePicture(LoadImage(@"\lblMin.png")));
        }

        private static void LoadHourLabel(int param)
        {
            _pictureList.Add(PictureType.HourLabel, ResizePicture(LoadImage(@"\lblHour.png")));
        }
#endif












        

#if VERSION_1_8
        /// <summary>
        /// Needs the Background entry, which GetPicture loads if it is absent, and reuses its
        /// already scaled pixels, so no ResizePicture follows. When the skin sets BackgroundShadow
        /// to false, the same Bitmap object is cached under both types. Otherwise a copy is
        /// overlaid with an all-black image through AlphaAPI.DrawAlpha at level 160.
        /// </summary>
        private static void LoadShadowBackground(int param)
        {
            Bitmap bmp = GetPicture(PictureType.Background);
            if (Parametrs.ContainsKey(ControlsType.BackgroundShadow) && Parametrs[ControlsType.BackgroundShadow].BoolParam == false)
            {
                _pictureList.Add(PictureType.ShadowBackground, bmp);
            }
            else
            {
                Bitmap blackBmp = new Bitmap(bmp);
                Graphics.FromImage(blackBmp).Clear(Color.Black);
                Bitmap shadowBmp = new Bitmap(bmp);
                AlphaAPI.DrawAlpha(Graphics.FromImage(shadowBmp), blackBmp, new Point(), 160);
                _pictureList.Add(PictureType.ShadowBackground, shadowBmp);
#endif































    }
}
#if VERSION_1_8

        private static void LoadBackBtn(int param)
        {
            _pictureList.Add(PictureType.BackBtn, ResizePicture(LoadImage(@"\btnBack.png")));
            _pictureList.Add(PictureType.BackBtnPushed, ResizePicture(LoadImage(@"\btnBackPuched.png")));
        }

        private static void LoadListSelectOn(int param)
        {
            _pictureList.Add(PictureType.ListSelectOn, ResizePicture(LoadImage(@"\yes.png")));
        }

        private static void LoadListBtn(int param)
        {
            _pictureList.Add(PictureType.ListBtn, ResizePicture(LoadImage(@"\move.png")));
            _pictureList.Add(PictureType.ListBtnDown, ResizePicture(LoadImage(@"\move_pushed.png")));
        }

        private static void LoadCheckBox(int param)
        {
            _pictureList.Add(PictureType.CheckBoxOn, ResizePicture(LoadImage(@"\on.png")));
            _pictureList.Add(PictureType.CheckBoxOff, ResizePicture(LoadImage(@"\off.png")));
        }

        /// <summary>
        /// Builds a strip param pixels wide by tiling c.png from left to right, with the last tile
        /// clipped at the right edge. Example: param 100 and a 30-pixel tile draw at x 0, 30, 60
        /// and 90. The strip is scaled afterwards, so param is in unscaled skin pixels.
        /// </summary>
        private static void LoadListButtonCenter(int param)
        {
            Bitmap bmp = LoadImage(@"\c.png");
            Bitmap bmp1 = new Bitmap(param, bmp.Height);
            Graphics gr = Graphics.FromImage(bmp1);
            for (int i = 0; i < param; i += bmp.Width)
            {
                gr.DrawImage(bmp, i, 0);
            }
            _pictureList.Add(PictureType.ListButtonCenter, ResizePicture(bmp1));
        }

        private static void LoadListButtonRight(int param)
        {
            _pictureList.Add(PictureType.ListButtonRight, ResizePicture(LoadImage(@"\r.png")));
        }

        private static void LoadListButtonLeft(int param)
        {
            _pictureList.Add(PictureType.ListButtonLeft, ResizePicture(LoadImage(@"\l.png")));
        }

        private static void LoadCloseBtn(int param)
        {
            _pictureList.Add(PictureType.CloseBtn, ResizePicture(LoadImage(@"\btnClose.png")));
            _pictureList.Add(PictureType.CloseBtnPushed, ResizePicture(LoadImage(@"\btnClosePush.png")));
        }

        /// <summary>
        /// The file is chosen from SettingManager.DownHeader at load time. A later change to that
        /// setting shows only after the Head entry is cleared, as Init does.
        /// </summary>
        private static void LoadHeader(int param)
        {
            if (SettingManager.DownHeader)
                _pictureList.Add(PictureType.Head, ResizePicture(LoadImage(@"\headerD.png")));
            else
                _pictureList.Add(PictureType.Head, ResizePicture(LoadImage(@"\header.png")));
        }

        private static void LoadBackground(int param)
        {
            _pictureList.Add(PictureType.Background, ResizePicture(LoadImage(@"\back.png")));
        }

        /// <summary>
        /// Builds a column param pixels tall and as wide as rightcenter.png. It stamps right.png
        /// every 2 pixels down the column, then draws rightcenter.png vertically centred on top.
        /// Example: param 100 and a 40-pixel centre image place the centre image at y 30.
        /// </summary>
        private static void LoadDigitsRight(int param)
        {
            Bitmap bmp1 = LoadImage(@"\rightcenter.png");
            Bitmap bmp = LoadImage(@"\right.png");
            Bitmap bmp2 = new Bitmap(bmp1.Width, param);
            Graphics gr = Graphics.FromImage(bmp2);
            for (int i = 0; i < param; i += 2)
            {
                gr.DrawImage(bmp, 0, i);
            }
            gr.DrawImage(bmp1, 0, (param - bmp1.Height) / 2);
            _pictureList.Add(PictureType.DigitsRight, ResizePicture(bmp2));
        }

        /// <summary>
        /// Same construction as LoadDigitsRight, using the left-hand images.
        /// </summary>
        private static void LoadDigitsLeft(int param)
        {
            Bitmap bmp1 = LoadImage(@"\leftcenter.png");
            Bitmap bmp = LoadImage(@"\left.png");
            Bitmap bmp2 = new Bitmap(bmp1.Width, param);
            Graphics gr = Graphics.FromImage(bmp2);
            for (int i = 0; i < param; i += 2)
            {
                gr.DrawImage(bmp, 0, i);
            }
            gr.DrawImage(bmp1, 0, (param - bmp1.Height) / 2);
            _pictureList.Add(PictureType.DigitsLeft, ResizePicture(bmp2));
        }

        /// <summary>
        /// A negative number maps to the colon image of the current skin, without checking that the
        /// file exists. Digits come from the current skin's Clock folder when the file is there and
        /// from the Default skin's otherwise. If the table has no Default entry, that lookup
        /// throws.
        /// </summary>
        public static String GetClockNumberPath(int num)
        {
            if (num < 0)
                return GetSkinPath() + @"\Clock\" + "colon" + ".png";
            if (File.Exists(GetSkinPath() + @"\Clock\" + num.ToString() + ".png"))
                return GetSkinPath() + @"\Clock\" + num.ToString() + ".png";
            else
                return _skinList["Default"] + @"\Clock\" + num.ToString() + ".png";
        }

        /// <summary>
        /// Passes -1 as the size parameter, which only the sized loaders read.
        /// </summary>
        public static Bitmap GetPicture(PictureType type)
        {
            return GetPicture(type, -1);
        }

        /// <summary>
        /// Loads the picture when it is missing or its cached entry is null, then returns the
        /// shared cached bitmap. param arrives in screen units and is converted with param * 2 /
        /// ScreenManager.Size(2), because the loaders build at skin size and scale afterwards.
        /// Example: when Size(2) returns 4, param 200 becomes 100. Any exception stops the slide
        /// animation, logs the message and stack trace, closes the log and calls Application.Exit,
        /// and the method then returns null.
        /// </summary>
        public static Bitmap GetPicture(PictureType type, int param)
        {
            try
            {
                if (!_pictureList.ContainsKey(type) || _pictureList[type] == null)
                {
                    LoadPicture(type, param * 2 / ScreenManager.Size(2));
                }
                return _pictureList[type];
            }
            catch (Exception ex)
            {
                SlideController.StopAnimation();
                Loger.writeToLog(ex.Message);
                Loger.writeToLog(ex.StackTrace);
                Loger.StopLog();
                Application.Exit();
            }
            return null;
        }

        /// <summary>
        /// The list is built on the first call only. Later calls return the same list whatever dig
        /// and ShadowsCount are passed, until Init disposes it. Each entry is a copy of dig
        /// overlaid with black through AlphaAPI.DrawAlpha, at a level that falls with i and uses
        /// integer division. Example: for ShadowsCount 4, 255 / 4 is 63, giving levels 192, 129, 66
        /// and 3. A ShadowsCount of 0 or less yields an empty list.
        /// </summary>
        public static List<Bitmap> GetDigitsShadowList(Bitmap dig, int ShadowsCount)
        {
            if (_digitsShadowList == null)
            {
                Graphics gr = Graphics.FromImage(dig);
                Bitmap blackBmp = new Bitmap(dig.Width, dig.Height);
                Graphics blackGr = Graphics.FromImage(blackBmp);
                blackGr.Clear(Color.Black);
                _digitsShadowList = new List<Bitmap>();
                for (int i = 1; i <= ShadowsCount; i++)
                {
                    Bitmap bmp = new Bitmap(dig);
                    AlphaAPI.DrawAlpha(Graphics.FromImage(bmp), blackBmp, new Point(0, 0), (byte)(255 - (255 / ShadowsCount) * i));
                    _digitsShadowList.Add(bmp);
                }
            }
            return _digitsShadowList;
        }

        /// <summary>
        /// Loads star1.png to star8.png afresh on each call without caching, so the caller owns the
        /// eight returned bitmaps.
        /// </summary>
        public static List<Bitmap> GetWatingList() {
            List<Bitmap> list = new List<Bitmap>();
            for (int i = 1; i < 9; i++)
                list.Add(ResizePicture(LoadImage(@"\star" + i.ToString() + ".png")));
            return list;
        }

        /// <summary>
        /// A fixed magenta, the same for every skin.
        /// </summary>
        public static Color TransparentColor
        {
            get
            {
                return Color.FromArgb(255, 0, 255); 
            }
        }

        /// <summary>
        /// Each scroll colour comes from the skin when the skin defines it. Otherwise this one
        /// falls back to black, the bar to gray and the background to white.
        /// </summary>
        public static Color ScrollBorderColor {
            get { 
                if (Parametrs.ContainsKey(ControlsType.ScrollBorderColor))
                    return Parametrs[ControlsType.ScrollBorderColor].Color;
                return Color.Black; 
            }
        }

        public static Color ScrollColor
        {
            get
            {
                if (Parametrs.ContainsKey(ControlsType.ScrollColor))
                    return Parametrs[ControlsType.ScrollColor].Color;
                return Color.Gray; 
            }
        }

        public static Color ScrollBackColor {
            get 
            { 
                if (Parametrs.ContainsKey(ControlsType.ScrollBackColor))
                    return Parametrs[ControlsType.ScrollBackColor].Color;
                return Color.White;
            } 
        }
    }
}
#endif
