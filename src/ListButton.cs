/*
 * Draws one row of a skinned scrolling list and turns a tap on it into a click. The row has a
 * background strip between left and right caps, an optional icon, a localized name on the left, a
 * localized value on the right, and a button image that changes while pressed. Initialize must run
 * after the width and Icon are set and before any drawing. It loads the skin images, fixes the row
 * height and computes the text offsets. Every drawn Y has the scroll offset added.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace TouchAlarm
{
    partial class ListButton: IScrollComponent
    {
                
        private Rectangle _location;
        private PictureType _iconType = PictureType.None;
        private Bitmap _back;
        private Bitmap _btn_img;
        private Bitmap _btn_pushed_img;
        private Bitmap _left;
        private Bitmap _right;
        private Bitmap _icon;
        private Color _transpColor;
        private int _old_y; // для отлеживания нажатия
        private int _name_dy; // смещение по вертикали текста названия
        private int _value_dy; // смещение по вертикали текста значения
        private ActionDelegate _onClick;
        private bool _isPushed;
        private string _name;
        private string _value;
        private Font _NameFont;
        private Font _ValueFont;
        private Brush _NameBrush;
        private Brush _ValueBrush;
        private Brush _ShadowBrush;
        
        

        public PictureType Icon {
            set { _iconType = value; }
        }

        public ActionDelegate onClick {
            set { _onClick = value; }
        }

        public ListButton()
        {
            _name = "";
            _value = "";
            _isPushed = false;
            _location = new Rectangle();
        }

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public String Value
        {
            get { return _value; }
            set { _value = value; }
        }
        /// <summary>
        /// Размеры и расположение кнопки в списке        
        /// </summary>
        public Rectangle location
        {
            get { return _location; }
            set { 
                _location = value;                
            }
        }

        public void MouseDown(int x, int y, int y_dislocation)
        {
            _old_y = y;
            _isPushed = true;
        }

        public void MouseMove(int x, int y, int y_dislocation)
        {
            if (Math.Abs(y - _old_y) > ScreenManager.Size(20)) _isPushed = false;
        }

        public void MouseUp(int x, int y, int y_dislocation)
        {
            try
            {
                if (_isPushed && _onClick != null)
                {
                    if (SettingManager.ViboEffect) SystemManager.Vibrate();
                    Loger.writeToLog("Btn click: " + Name);
                    _onClick(this);
                }
                _isPushed = false;
            }
            catch (Exception ex)
            {
                SlideController.StopAnimation();

                Loger.writeToLog(ex.Message);
                Loger.writeToLog(ex.StackTrace);
                Loger.StopLog();
                Application.Exit();
            }
        }

        //перерисоваать полностью
        public void RedrawAll(Graphics graph, int y_dislocation)
        {
            Draw(graph, y_dislocation);
        }

        public void Draw(Graphics graph, int y_dislocation)
        {            
            
                // отображение фона
                graph.DrawImage(_back, _location.X + _left.Width, _location.Y + y_dislocation);
                // отображение кнопки
                if (_btn_img != null && _btn_pushed_img != null) AlphaAPI.DrawImageTransparent(graph, _isPushed ? _btn_pushed_img : _btn_img, new Point(location.X + location.Width - _right.Width - _btn_img.Width, _location.Y + y_dislocation + (location.Height - _btn_img.Height) / 2));
                int tluft_dx = location.X + _left.Width;

                // отображение иконки           
                if (_iconType != PictureType.None)
                {
                    AlphaAPI.DrawImageTransparent(graph, _icon, new Point(location.X + _left.Width, _location.Y + y_dislocation + (location.Height - _icon.Height) / 2));
                    tluft_dx = location.X + _left.Width + _icon.Width;
                }
                
                    if (SettingManager.TextShadow)
                        graph.DrawString(l10n.GetString(_name), _NameFont, _ShadowBrush, tluft_dx + ScreenManager.Size(2), _location.Y + y_dislocation + _name_dy + ScreenManager.Size(2));
                    graph.DrawString(l10n.GetString(_name), _NameFont, _NameBrush, tluft_dx, _location.Y + y_dislocation + _name_dy);

                    SizeF ValueSize = graph.MeasureString(l10n.GetString(_value), _ValueFont);

                    if (!String.IsNullOrEmpty(_value))
                    {
                        if (SettingManager.TextShadow)
                            graph.DrawString(l10n.GetString(_value), _ValueFont, _ShadowBrush, 
                                location.Width - _right.Width - _btn_img.Width - (int)ValueSize.Width,
                                _location.Y + y_dislocation + _value_dy + ScreenManager.Size(2));
                        graph.DrawString(l10n.GetString(_value), _ValueFont, _ValueBrush
                            , location.Width - _right.Width - _btn_img.Width - (int)ValueSize.Width - ScreenManager.Size(2),
                            _location.Y + y_dislocation + _value_dy);
                    }

                    AlphaAPI.DrawImageTransparent(graph, _left, new Point(0, _location.Y + y_dislocation));
                    AlphaAPI.DrawImageTransparent(graph, _right, new Point(_location.Width - _right.Width, _location.Y + y_dislocation));
                
        }

        public Boolean isChanged
        {
            get
            {
                return true;
            }
        }

        public Boolean Calculate()
        {
            return false;
        }

        public Image LeftSide
        { get { return _left; } }
        public Image RightSide
        { get { return _right; } }

        public void Initialize()
        {
            _NameFont = SkinManager.Parametrs[ControlsType.Names].Font;
            _ValueFont = SkinManager.Parametrs[ControlsType.Values].Font;
            _NameBrush = SkinManager.Parametrs[ControlsType.Names].Brush;
            _ValueBrush = SkinManager.Parametrs[ControlsType.Values].Brush;
            _ShadowBrush = SkinManager.Parametrs[ControlsType.Shadow].Brush;
            _transpColor = SkinManager.TransparentColor;
            if (_iconType != PictureType.None)
                _icon = SkinManager.GetPicture(_iconType);
            _left = SkinManager.GetPicture(PictureType.ListButtonLeft);
            _right = SkinManager.GetPicture(PictureType.ListButtonRight);
            _back = SkinManager.GetPicture(PictureType.ListButtonCenter, _location.Width - _left.Width - _right.Width);            
            _location.Height = _back.Height;
            
            //Получаем пареметры текста
            Graphics g = Graphics.FromImage(_back);
            SizeF sizeF = g.MeasureString("Test", _NameFont);
            _name_dy = (_location.Height - (int)sizeF.Height) / 2;
            sizeF = g.MeasureString("Test", _ValueFont);
            g.Dispose();
            _value_dy = (_location.Height - (int)sizeF.Height) / 2;
            _btn_img = SkinManager.GetPicture(PictureType.ListBtn);
            _btn_pushed_img = SkinManager.GetPicture(PictureType.ListBtnDown);
        }
    }
}
