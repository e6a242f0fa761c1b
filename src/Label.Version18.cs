using System;
using System.Windows.Forms;
using System.Drawing;

namespace TouchAlarm
{
	partial class Label : IControl, IDisposable
	{

		#region Property
#if VERSION_1_8
		public PictureType BackgroundImage
		{
			set { _backgroundType = value; }
		}
		public PictureType Image
		{
			set { _imageType = value; }
		}
		public Color BackgroundColor
		{
			set{_backColor=value;}
		}
		public ControlsType BackControl
		{
			set { _backControl = value; }
		}
		public string Text 
		{
			get { return _text; }
			set 
			{
				_isChanged = true;
				_text = value;
			}
		}
#endif
		
		#endregion
		#region IControl Members
#if VERSION_1_8
		public void RedrawAll()
		{
			_isChanged = true;
			Draw();	
		}
		public bool Draw()
		{
			if (_isChanged)
			{
				_isChanged = false;
				System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(_canvasForDraw.Image);
				if (_backgroundType != PictureType.None)
					g.DrawImage(_background, _backDislocation.X - _location.X, _backDislocation.Y - _location.Y);
				else
					g.Clear(_backColor);
				if (_imageType != PictureType.None)
					g.DrawImage(_image,0,0);
				System.Drawing.SizeF size = g.MeasureString(_text, _Font);
				int x = (_location.Width - (int)size.Width) / 2;
				int y = (_location.Height - (int)size.Height) / 2;
				if (SettingManager.TextShadow)
					g.DrawString(_text, _Font, _ShadowBrush, x + ScreenManager.Size(2), y + ScreenManager.Size(2));
				g.DrawString(_text, _Font, _Brush, x, y);
				g.Dispose();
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
		public Rectangle Location
		{
			get { return _location; }
		}
		public void Initialize()
		{
			_Font = SkinManager.Parametrs[_type].Font;
			_Brush = SkinManager.Parametrs[_type].Brush;
			_ShadowBrush = SkinManager.Parametrs[ControlsType.Shadow].Brush;
			_location = SkinManager.Parametrs[_type].Location;
			if (_backControl != ControlsType.None)
				_backDislocation = SkinManager.Parametrs[_backControl].Location.Location;
			_canvasForDraw.Location = _location.Location;
			_canvasForDraw.Size = _location.Size;
			if (_imageType != PictureType.None)
				_image = SkinManager.GetPicture(_imageType);
			if (_backgroundType != PictureType.None)
				_background = SkinManager.GetPicture(_backgroundType);
			if ((_canvasForDraw.Image == null) ||
				(_canvasForDraw.Image.Size != _location.Size))
			{
				if (_canvasForDraw.Image != null)
				{
					_canvasForDraw.Image.Dispose();
					_canvasForDraw.Image = null;
				}
				_canvasForDraw.Image = new Bitmap(_location.Width, _location.Height);
			}
		}
#endif
		#endregion

		#region IDisposable Members


		#endregion
	}
}
