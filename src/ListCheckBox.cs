using System;
using System.Text;
using System.Drawing;
using BaseControls;
using System.Windows.Forms;
using GraphAdd;
using CapsAlpha;
using JalnoVexToolkit;

namespace TouchAlarm
{
	class ListCheckBox : IScrollComponent
	{  
		public ListCheckBox()
		{
            _name = "";
            _isPushed = false;
			_isChanged = true;
            _location = new Rectangle();
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public bool Checked
		{
			get { return _isChecked; }
			set { _isChecked = value; }
		}

		public Rectangle location
		{
			get { return _location; }
			set { _location = value; }
		}

        public void MouseDown(int x, int y, int y_dislocation)
        {
            _old_y = y;
            _isPushed = true;
        }

        public void MouseMove(int x, int y, int y_dislocation)
        {
            if (Math.Abs(y - _old_y) > ScreenManager.Size(20))
            {
                _isPushed = false;
            }
        }

        public void MouseUp(int x, int y, int y_dislocation)
		{
            try
            {
                if (_isPushed)
                {
                    if (SettingManager.ViboEffect)
                    {
                        SystemManager.Vibrate();
                    }
                    Checked = !Checked;
                    Loger.writeToLog("Check box changed: " + Name + " = " + Checked.ToString());
                    if (_onChange != null)
                    {
                        _onChange(this);
                    }
                }
                _isPushed = false;
            }
            catch (Exception exc)
            {
                SlideController.StopAnimation();
                Loger.writeToLog(exc.Message);
                Loger.writeToLog(exc.StackTrace);
                Loger.StopLog();
                Application.Exit();
            }
		}

		public void RedrawAll(Graphics graph, int y_dislocation)
		{
			Draw(graph, y_dislocation);
		}

		public void Draw(Graphics graph, int y_dislocation)
		{
            graph.DrawImage(_back,_location.X+_left.Width, _location.Y + y_dislocation);

            if (SettingManager.TextShadow)
            {
                graph.DrawString(l10n.GetString(_name), _NameFont, _ShadowBrush, _location.X + _left.Width + ScreenManager.Size(2), _location.Y + y_dislocation + _name_dy+ ScreenManager.Size(2));
            }

            graph.DrawString(l10n.GetString(_name), _NameFont, _NameBrush, _location.X + _left.Width, _location.Y + y_dislocation + _name_dy);

            if (_on_img != null || _off_img != null)
                AlphaAPI.DrawImageTransparent(graph,
                    _isChecked ? _on_img : _off_img,
                    new Point(
                        _location.X + _location.Width -
                        _right.Width - _on_img.Width,
                        _location.Y + y_dislocation +
                        (_location.Height - _on_img.Height) / 2
                    ),_transpColor);

            AlphaAPI.DrawImageTransparent(graph, _left, new Point(0, _location.Y + y_dislocation));
            AlphaAPI.DrawImageTransparent(graph, _right, new Point(_location.Width - _right.Width, _location.Y + y_dislocation));
		}

		public bool isChanged
		{
            get { return _isChanged; }
		}

		public bool Calculate()
		{
			return false;
		}
        public System.Drawing.Image LeftSide
        {
            get { return _left; }
        }

        public System.Drawing.Image RightSide
        {
            get { return _right; }
        }

		public ActionDelegate onChange
		{
			set { _onChange = value; }
		}

        private System.Drawing.Rectangle _location;
		private Bitmap _back;
		private Bitmap _on_img;
		private Bitmap _off_img;
		private Bitmap _left;
		private Bitmap _right;
        private Color _transpColor;

		private int _old_y;
		private int _name_dy;
		private ActionDelegate _onChange;
		private bool _isPushed;
		private bool _isChanged;
		private bool _isChecked;
		private string _name;

		private Font _NameFont;
		private Brush _NameBrush;
        private Brush _ShadowBrush;

		public void Initialize()
		{
			_NameFont = SkinManager.Parametrs[ControlsType.Names].Font;
			_NameBrush = SkinManager.Parametrs[ControlsType.Names].Brush;
            _ShadowBrush = SkinManager.Parametrs[ControlsType.Shadow].Brush;
            _transpColor = SkinManager.TransparentColor;
            _left = SkinManager.GetPicture(PictureType.ListButtonLeft);
            _right = SkinManager.GetPicture(PictureType.ListButtonRight);
			_back = SkinManager.GetPicture(PictureType.ListButtonCenter, _location.Width - _left.Width - _right.Width);
            _location.Height = _back.Height;
			_on_img = SkinManager.GetPicture(PictureType.CheckBoxOn);
			_off_img = SkinManager.GetPicture(PictureType.CheckBoxOff);
            SizeF size = Graphics.FromImage(_back).MeasureString("Test", _NameFont);
            _name_dy = (_location.Height - (int)size.Height) / 2;
		}
	}
}
