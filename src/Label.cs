/*
 * Draws a text label into its own PictureBox on the parent control, in two phases. Initialize
 * loads the font, brushes, position and pictures from the skin for the label's control type and
 * sizes the bitmap; it must run before the first Draw. Draw renders a background slice or a plain
 * color, an optional icon and centered text, with a shadow when enabled, into that bitmap, but
 * only when something has changed. Update then pushes the result to the screen. Dispose releases
 * the bitmap and removes the box from the parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TouchAlarm
{
	partial class Label : IControl, IDisposable
	{
		/// <summary>
		/// Labels draw the skin background by default; set None to fill with _backColor instead.
		/// </summary>
		private PictureType _backgroundType = PictureType.Background;
		private PictureType _imageType = PictureType.None;

		public PictureType BackgroundImage
		{
			set
			{
				_backgroundType = value;
			}
		}
		public PictureType Image
		{
			set
			{
				_imageType = value;
			}
		}

		private Rectangle _location;
		private string _text;
		/// <summary>
		/// Screen position of the control whose background this label shows through; Draw subtracts
		/// the label's own position from it.
		/// </summary>
		private Point _backDislocation = new Point(0, 0);

		private Image _background;
		private Image _image;

		private ControlsType _backControl;
		private bool _visible = true;

		private Color _backColor = Color.White;

		/// <summary>
		/// Set when the content needs re-rendering into the bitmap; Draw clears it.
		/// </summary>
		private bool _isChanged;
		/// <summary>
		/// Set by Draw once the bitmap has changed; Update clears it after repainting.
		/// </summary>
		private bool _isUpdated;

		private PictureBox _canvasForDraw;
		private Control _parentControl;

		private ControlsType _type;

		public System.Drawing.Color BackgroundColor
		{
			set
			{
				_backColor = value;
			}
		}

		public ControlsType BackControl
		{
			set
			{
				_backControl = value;
			}
		}

		/// <summary>
		/// The box is put at index 0 of the parent's controls, in front of its siblings.
		/// </summary>
		public Label(Control parent, ControlsType type)
		{
			_parentControl = parent;
			_type = type;
			_isChanged = true;
			_isUpdated = false;
			_canvasForDraw = new PictureBox();
			_parentControl.Controls.Add(_canvasForDraw);
			_parentControl.Controls.SetChildIndex(_canvasForDraw, 0);
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// Only marks the label dirty; the new text appears after the next Draw and Update.
				_isChanged = true;
				_text = value;
			}
		}

		public MouseEventHandler MouseDown
		{
			set
			{
				// Each assignment adds another handler; earlier ones are never removed.
				_canvasForDraw.MouseDown += value;
			}
		}
		public MouseEventHandler MouseMove
		{
			set
			{
				_canvasForDraw.MouseMove += value;
			}
		}
		public MouseEventHandler MouseUp
		{
			set
			{
				_canvasForDraw.MouseUp += value;
			}
		}

		private Font _Font;
		private Brush _Brush;
		private Brush _ShadowBrush;

		/// <summary>
		/// Only stores a flag; Show and Hide are what actually change what is on screen.
		/// </summary>
		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		public Rectangle Location
		{
			get { return _location; }
		}

		public void RedrawAll() //для обновления всего при изменении размеров списка
		{
			_isChanged = true;
			Draw();
		}

		public bool Draw()
		{
			if (_isChanged)
			{
				_isChanged = false;
				Graphics g = Graphics.FromImage(_canvasForDraw.Image);
				if (_backgroundType != PictureType.None)
				{
					// Offsets the background by the difference in positions: a background at (0,
					// 100) under a label at (20, 120) is drawn at (-20, -20), so the label shows
					// the matching part.
					g.DrawImage(_background,
					 _backDislocation.X - _location.X, _backDislocation.Y - _location.Y);
				}
				else
				{
					g.Clear(_backColor);
				}
				if (_imageType != PictureType.None)
				{
					g.DrawImage(_image, 0, 0);
				}
				SizeF size = g.MeasureString(_text, _Font);

				// Centers the text: a 200-pixel-wide label with 120-pixel text starts at 40; text
				// wider than the label starts at a negative offset and is clipped on both sides.
				int left = (_location.Width - (int)size.Width) / 2;
				int top = (_location.Height - (int)size.Height) / 2;
				if (SettingManager.TextShadow)
				{
					// The shadow goes first and is offset by 2 VGA pixels, scaled for the screen,
					// so the text is drawn over it.
					g.DrawString(_text, _Font, _ShadowBrush, left + ScreenManager.Size(2), top + ScreenManager.Size(2));
				}
				g.DrawString(_text, _Font, _Brush, left, top);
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
				// Assigning the image again makes the box repaint, and Update paints it straight
				// away.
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
			_Font = SkinManager.Parametrs[_type].Font;
			_Brush = SkinManager.Parametrs[_type].Brush;
			_ShadowBrush = SkinManager.Parametrs[ControlsType.Shadow].Brush;
			_location = SkinManager.Parametrs[_type].Location;
			// With no back control set, the background stays anchored at (0, 0).
			if (_backControl != ControlsType.None)
			{
				_backDislocation = SkinManager.Parametrs[_backControl].Location.Location;
			}
			_canvasForDraw.Location = _location.Location;
			_canvasForDraw.Size = _location.Size;
			if (_imageType != PictureType.None)
			{
				_image = SkinManager.GetPicture(_imageType);
			}
			if (_backgroundType != PictureType.None)
				_background = SkinManager.GetPicture(_backgroundType);
			// The existing bitmap is reused when its size still matches, so repeated Initialize
			// calls allocate nothing new.
			if (_canvasForDraw.Image == null || _canvasForDraw.Image.Size != _location.Size)
			{
				if (_canvasForDraw.Image != null)
				{
					_canvasForDraw.Image.Dispose();
					_canvasForDraw.Image = null;
				}
				_canvasForDraw.Image = new Bitmap(_location.Width, _location.Height);
			}
		}
		public void Dispose()
		{
			_background = null;
			_canvasForDraw.Image.Dispose();
			_parentControl.Controls.Remove(_canvasForDraw);
			_canvasForDraw.Dispose();
		}

	}
}
