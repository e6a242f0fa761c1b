using System;
using System.Collections.Generic;

namespace TouchAlarm
{
	partial class WatingCursor : IControl, IDisposable
	{  
#if VERSION_1_8
		private System.Drawing.Image _background;
		private System.Windows.Forms.PictureBox _canvasForDraw;
		private System.Drawing.Rectangle _location;
		private long time;
		private int sector;
		private int period;
		private int newSector;
		private bool _isChanged;
		private bool _isUpdated;
		private List<System.Drawing.Bitmap> _bmp;
		private bool _visible=true;
		private System.Windows.Forms.Control _parentControl;
#endif

		#region Property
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
			if (!_isChanged)
			{
				newSector = (int)((Helper.GetTickCount() - time) / period % 8);
				if (newSector != sector)
				{
					sector = newSector;
					_isChanged = true;
				}
			}
			if (_isChanged)
			{
				_isChanged = false;
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(_canvasForDraw.Image))
				{
					g.DrawImage(_background, -_location.X, -_location.Y);
					AlphaAPI.DrawImageTransparent(g, _bmp[sector]);
				}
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
		public System.Drawing.Image GetImage()
		{
			return _canvasForDraw.Image;
		}
		public void Initialize()
		{
			_location.Y = SkinManager.Parametrs[ControlsType.WatingCursor].Location.Y;
			_isChanged = true;
			_background = SkinManager.GetPicture(PictureType.Background);
			_bmp = SkinManager.GetWatingList();
			_location.Width = _bmp[0].Width;
			_location.Height = _bmp[0].Height;
			_location.X = (_parentControl.Width - _location.Width) / 2;			
			_canvasForDraw.Location = _location.Location;
			if ((_canvasForDraw.Image == null) ||
				(_canvasForDraw.Image.Size != _location.Size))
			{
				if (_canvasForDraw.Image != null)
				{
					_canvasForDraw.Image.Dispose();
					_canvasForDraw.Image = null;
				}
				_canvasForDraw.Size = _location.Size;
				_canvasForDraw.Image = new System.Drawing.Bitmap(Location.Width, Location.Height);
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(_canvasForDraw.Image))
					g.DrawImage(_background, -_location.X, -_location.Y);
			}
		}
#endif
		#endregion

		#region IDisposable Members
		#endregion
	}
}
