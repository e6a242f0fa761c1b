/*
 * Draws one touch button into its own PictureBox, placed in front of the parent's other children,
 * and turns mouse input into clicks. Initialize loads the location, font, brush and images from
 * SkinManager and sizes the canvas bitmap to the button image, so it must run before Draw. Draw
 * paints the background slice, then the normal or pressed image, then centered localized text, but
 * only when the change flag is set. Update pushes the bitmap to the screen only after a Draw. The
 * mouse handlers set the pushed and changed flags, and the next Draw picks them up.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TouchAlarm
{
	public class Button : IControl, IDisposable
	{
		private PictureBox _canvasForDraw;
		private Rectangle _location;
		private bool _visible = true;
		private Point _backDislocation = new Point(0, 0);

		private bool _isPushed;
		private bool _isChanged;
		/// <summary>
		/// Set by Draw and cleared by Update, so the PictureBox refreshes only after its bitmap has
		/// actually been repainted.
		/// </summary>
		private bool _isUpdated;

		/// <summary>
		/// When false, Dispose does nothing and the canvas, its bitmap and the handler stay in
		/// place.
		/// </summary>
		private bool _isDisposible;

		/// <summary>
		/// Press point in canvas coordinates; MouseMove measures drag distance from here.
		/// </summary>
		private int _x, _y;
		private string _name;

		private string _text;
		private Font _Font;
		private Brush _Brush;
		private ActionDelegate _onClick;
		private PictureType _btnType;
		private PictureType _btnDownType;
		private PictureType _backgroundType;
		private Bitmap _btn;
		private Bitmap _btnDown;
		private Bitmap _background;
		private Control _parentControl;
		ControlsType _type;
		

		public bool IsDisposible { set { _isDisposible = value; } }
		public string Text { set { _text = value; } }
		public string Name { set { _name = value; } }
		public PictureType Image { set { _btnType = value; } }
		public PictureType ImageDown { set { _btnDownType = value; } }
		public Point BackgroundDislocation { set { _backDislocation = value; } }
		public PictureType Background { set { _backgroundType = value; } }
		public ActionDelegate onClick { set { _onClick = value; } }

		/// <summary>
		/// Child index 0 puts the canvas at the front of the parent's z-order. _isChanged starts
		/// true so the first Draw paints.
		/// </summary>
		public Button(Control parent, ControlsType Type)
		{
			_isDisposible = true;
			_type = Type;
			_isPushed = false;
			_isUpdated = false;
			_isChanged = true;
			_parentControl = parent;
			_canvasForDraw = new PictureBox();
			_parentControl.Controls.Add(_canvasForDraw);
			_parentControl.Controls.SetChildIndex(_canvasForDraw, 0);
			_canvasForDraw.MouseDown += MouseDown;
			_canvasForDraw.MouseMove += MouseMove;
			_canvasForDraw.MouseUp += MouseUp;
		}

		public Rectangle Location { get { return _location; } }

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
				Graphics g = Graphics.FromImage(_canvasForDraw.Image);
				// Offsets the background so the part lying under the button lands at the canvas
				// origin. For example, Location (100,50) with a dislocation of (0,0) draws the
				// background at (-100,-50), which shows its pixels from (100,50).
				g.DrawImage(_background, -Location.X + _backDislocation.X, -Location.Y + _backDislocation.Y);
				AlphaAPI.DrawImageTransparent(g, _isPushed ? _btnDown : _btn);
				if (!String.IsNullOrEmpty(_text) && _Font != null)
				{
					g = Graphics.FromImage(_canvasForDraw.Image);
					string t = l10n.GetString(_text);
					SizeF size = g.MeasureString(t, _Font);
					// Centers the text horizontally with a 2 px minimum left margin. In a 100 px
					// button, 60 px of text gives x=20, and 120 px of text gives -10, which is
					// clamped to 2.
					float x = (Location.Width - size.Width)/2;
					if (x < 2)
						x = 2;
					g.DrawString(t, _Font, _Brush, x, (Location.Height - size.Height)/2);
				}
				_isUpdated = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reassigning Image makes the PictureBox invalidate and pick up the in-place bitmap
		/// changes, and Update() then paints immediately.
		/// </summary>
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

		/// <summary>
		/// Width and height come from the normal image, overriding the skin's size. The canvas
		/// bitmap is reallocated only when it is missing or its size changed, and the old one is
		/// disposed first.
		/// </summary>
		public void Initialize()
		{
			_location = SkinManager.Parametrs[_type].Location;
			_background = SkinManager.GetPicture(_backgroundType);
			_Font = SkinManager.Parametrs[_type].Font;
			_Brush = SkinManager.Parametrs[_type].Brush;
			_btn = SkinManager.GetPicture(_btnType);
			_btnDown = SkinManager.GetPicture(_btnDownType);
			_location.Width = _btn.Width;
			_location.Height = _btn.Height;
			_canvasForDraw.Location = _location.Location;
			_canvasForDraw.Size = _location.Size;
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

		/// <summary>
		/// A flag only; it does not hide the canvas itself. DrivingCanvas.Show reads it to choose
		/// between Show and Hide.
		/// </summary>
		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		private void MouseDown(Object sender, MouseEventArgs e)
		{
			_x = e.X;
			_y = e.Y;
			_isPushed = true;
			_isChanged = true;
		}

		private void MouseMove(Object sender, MouseEventArgs e)
		{
			int x = e.X;
			int y = e.Y;
			// Euclidean drag distance. A press at (10,10) moved to (40,50) gives
			// sqrt(900+1600)=50, which cancels the press if that exceeds ScreenManager.Size(40).
			double count = Math.Sqrt(Math.Pow(x - _x, 2) + Math.Pow(y - _y, 2));
			if (count > ScreenManager.Size(40))
			{
				_isPushed = false;
				_isChanged = true;
			}
		}

		private void MouseUp(Object sender, MouseEventArgs e)
		{
			try
			{
				int x = e.X;
				int y = e.Y;
				// A click fires only if no drag cancelled the press and a handler is set. The
				// pushed state is cleared before the handler runs.
				if (_isPushed && _onClick != null)
				{
					if (SettingManager.ViboEffect)
						SystemManager.Vibrate();
					Loger.writeToLog("Btn click: " + _name);
					_isPushed = false;
					_onClick(this);
				}
				_isPushed = false;
				_isChanged = true;
			}
			catch (System.Exception ex)
			{
				// Any exception thrown while handling the release, including from the click
				// handler, stops animation, logs the message and trace, and exits the application.
				SlideController.StopAnimation();
				Loger.writeToLog(ex.Message);
				Loger.writeToLog(ex.StackTrace);
				Loger.StopLog();
				Application.Exit();
			}
		}
		/// <summary>
		/// Moves the canvas back to the front of the parent's children.
		/// </summary>
		public void OnTop()
		{
			_parentControl.Controls.SetChildIndex(_canvasForDraw, 0);
		}

		/// <summary>
		/// The skin bitmaps are only dereferenced, while the canvas bitmap and the PictureBox are
		/// disposed and the PictureBox is removed from the parent.
		/// </summary>
		public void Dispose()
		{
			if (_isDisposible)
			{
				_btn = null;
				_btnDown = null;
				_background = null;
				_onClick = null;

				_canvasForDraw.Image.Dispose();
				_parentControl.Controls.Remove(_canvasForDraw);
				_canvasForDraw.Dispose();
			}
		}
	}
}
