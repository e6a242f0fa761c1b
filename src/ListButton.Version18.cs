using System.Drawing;
using System.Windows.Forms;

namespace TouchAlarm
{
    partial class ListButton : IScrollComponent
    {
#if VERSION_1_8
        Rectangle _location;
        Bitmap _back;
        Bitmap _btn_img;
        Bitmap _btn_pushed_img;
        Bitmap _left;
        Bitmap _right;
        Bitmap _icon;
        PictureType _iconType = PictureType.None;
        Color _transpColor;
        int _old_y;
        int _name_dy;
        int _value_dy;
        ActionDelegate _onClick;
        bool _isPushed;
        string _name;
        string _value;
#endif














    }
}
#if VERSION_1_8

        public void MouseUp(int x, int y, int y_dislocation)
        {
            try
            {
                // Fires only if the press survived the move check; a short flash comes first when
                // the vibration effect setting is on.
                if (_isPushed && _onClick != null)
                {
                    if (SettingManager.ViboEffect)
                        SystemManager.Vibrate();
                    Loger.writeToLog("Btn click: " + Name);
                    _onClick(this);
                }
                _isPushed = false;
            }
            catch (System.Exception ex)
            {
                // Any exception from the click handler stops the animation, logs the message and
                // stack trace, closes the log and exits the application.
                SlideController.StopAnimation();
                Loger.writeToLog(ex.Message);
                Loger.writeToLog(ex.StackTrace);
                Loger.StopLog();
                Application.Exit();
            }
        }

        public void RedrawAll(System.Drawing.Graphics graph, int y_dislocation)
        {
            Draw(graph, y_dislocation);
        }

        public void Draw(Graphics graph, int y_dislocation)
        {
            // The background starts after the left cap; the caps are drawn last so they cover the
            // ends of the strip.
            graph.DrawImage(_back, _location.X + _left.Width, _location.Y + y_dislocation);
            if (_btn_img != null && _btn_pushed_img != null)
            {
                // The button image sits inside the right edge, less the right cap's width, and is
                // centred vertically; the pressed image is used while _isPushed is set.
                AlphaAPI.DrawImageTransparent(graph, _isPushed ? _btn_pushed_img : _btn_img, new Point(location.X + location.Width - _right.Width - _btn_img.Width, _location.Y + y_dislocation + (location.Height - _btn_img.Height) / 2));
            }
            int x = location.X + _left.Width;

            if (_iconType != PictureType.None)
            {
                AlphaAPI.DrawImageTransparent(graph, _icon, new Point(location.X + _left.Width, _location.Y + y_dislocation + (location.Height - _icon.Height) / 2));
                x = location.X + _left.Width + _icon.Width;
            }

            // The shadow is the same string offset a scaled 2 pixels right and down, drawn first
            // so the real text lands on top.
            if (SettingManager.TextShadow)
                graph.DrawString(l10n.GetString(_name), _NameFont, _ShadowBrush, x + ScreenManager.Size(2), _location.Y + y_dislocation + _name_dy + ScreenManager.Size(2));
            graph.DrawString(l10n.GetString(_name), _NameFont, _NameBrush, x, _location.Y + y_dislocation + _name_dy);


            SizeF size = graph.MeasureString(l10n.GetString(_value), _ValueFont);
            if (!string.IsNullOrEmpty(_value))
            {
                if (SettingManager.TextShadow)
                    graph.DrawString(l10n.GetString(_value), _ValueFont, _ShadowBrush, location.Width - _right.Width - _btn_img.Width - (int)size.Width, _location.Y + y_dislocation + _value_dy + ScreenManager.Size(2));
                // The value is right-aligned so it ends left of the button image and the right
                // cap; e.g. width 480, cap 10, button 40 and text 60 wide give 370, minus the
                // shadow shift.
                graph.DrawString(l10n.GetString(_value), _ValueFont, _ValueBrush, location.Width - _right.Width - _btn_img.Width - (int)size.Width - ScreenManager.Size(2), _location.Y + y_dislocation + _value_dy);
            }
            AlphaAPI.DrawImageTransparent(graph, _left, new Point(0, _location.Y + y_dislocation));
            AlphaAPI.DrawImageTransparent(graph, _right, new Point(_location.Width - _right.Width, _location.Y + y_dislocation));
        }

        public bool isChanged
        {
            get { return true; }
        }

        public void Calculate()
        {

        }

        public Image LeftSide
        {
            get { return _left; }
        }

        public Image RightSide
        {
            get { return _right; }
        }

        public void Initialize()
        {
            _NameFont = SkinManager.Parametrs[ControlsType.Names].Font;
            _ValueFont = SkinManager.Parametrs[ControlsType.Values].Font;
            _NameBrush = SkinManager.Parametrs[ControlsType.Names].Brush;
            _ValueBrush = SkinManager.Parametrs[ControlsType.Values].Brush;
            _ShadowBrush = SkinManager.Parametrs[ControlsType.Shadow].Brush;

            _transpColor = SkinManager.TransparentColor;

            if (_iconType != PictureType.None)
            {
                _icon = SkinManager.GetPicture(_iconType);
            }
            _left = SkinManager.GetPicture(PictureType.ListButtonLeft);
            _right = SkinManager.GetPicture(PictureType.ListButtonRight);
            _back = SkinManager.GetPicture(PictureType.ListButtonCenter, _location.Width - _left.Width - _right.Width);
            // The row height is taken from the background image and overrides any height already
            // set in location.
            _location.Height = _back.Height;

            Graphics g = Graphics.FromImage(_back);
            SizeF sizeName = g.MeasureString("Test", _NameFont);
            // Centres the text vertically; e.g. a 60-pixel row and 20-pixel text give an offset of
            // 20.
            _name_dy = (_location.Height - (int)sizeName.Height) / 2;
            SizeF sizeValue = g.MeasureString("Test", _ValueFont);
            g.Dispose();
            _value_dy = (_location.Height - (int)sizeValue.Height) / 2;

            _btn_img = SkinManager.GetPicture(PictureType.ListBtn);
            _btn_pushed_img = SkinManager.GetPicture(PictureType.ListBtnDown);
        }
    }
}
#endif
