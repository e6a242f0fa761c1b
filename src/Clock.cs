/*
 * Draws the current time as five image cells (two hour digits, a middle glyph, two minute digits),
 * centred in a PictureBox laid in front of the parent control. Initialize sizes the box from the
 * skin and creates its bitmap, and it must run before Draw. Draw repaints the bitmap only when the
 * hour or minute has moved on or a redraw was forced. Update then pushes the changed bitmap to the
 * screen and clears the flag, so callers pair Draw with Update in each cycle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace TouchAlarm
{
    partial class Clock : IControl
    {
        Bitmap _background;
        PictureBox _canvasForDraw;
        Rectangle _location;
        
        bool _isChanged;
        int hour;
        int minute;

        private Control _parentControl;

        public Clock(Control parent)
        {
            _parentControl = parent;
            this._location = new System.Drawing.Rectangle();      
            hour = DateTime.Now.Hour;
            minute = DateTime.Now.Minute;
            _isChanged = true;

            _canvasForDraw = new PictureBox();     //Create the PictureBox  
            _parentControl.Controls.Add(_canvasForDraw);
            _parentControl.Controls.SetChildIndex(_canvasForDraw, 0);
        }

        public Rectangle Location { get { return _location; } set { _location = value; } }
        
        public void RedrawAll()
        {
            _isChanged = true;
            Draw();
        }

        public bool Draw()
        {
            if (!_isChanged)
            {
                _isChanged = (hour != DateTime.Now.Hour || minute != DateTime.Now.Minute);
            }

            if (_isChanged)
            {
                int width = SkinManager.Parametrs[ControlsType.Clock].Location.Width;
                int height = SkinManager.Parametrs[ControlsType.Clock].Location.Height;
                int x = (_location.Width - width * 5) / 2;
                
                Graphics graph = Graphics.FromImage(_canvasForDraw.Image);
                graph.DrawImage(_background, -_location.X, -_location.Y);

                hour = DateTime.Now.Hour;
                minute = DateTime.Now.Minute;

                AlphaAPI.DrawFullAlpha(graph, new Rectangle(x, 0, width, height), SkinManager.GetClockNumberPath(hour / 10));
                AlphaAPI.DrawFullAlpha(graph, new Rectangle(x + width, 0, width, height), SkinManager.GetClockNumberPath(hour % 10));
                AlphaAPI.DrawFullAlpha(graph, new Rectangle(x + width * 2, 0, width, height), SkinManager.GetClockNumberPath(-1));
                AlphaAPI.DrawFullAlpha(graph, new Rectangle(x + width * 3, 0, width, height), SkinManager.GetClockNumberPath(minute / 10));
                AlphaAPI.DrawFullAlpha(graph, new Rectangle(x + width * 4, 0, width, height), SkinManager.GetClockNumberPath(minute % 10));

                return true;
            }
            return false;
        }

        public void Update()
        {
            if (_isChanged)
            {
                _isChanged = false;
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
            _location.Y = SkinManager.Parametrs[ControlsType.Clock].Location.Y;
            _isChanged = true;
            _background = SkinManager.GetPicture(PictureType.ShadowBackground);
            _location.Width = _parentControl.Width;
            _location.Height = SkinManager.Parametrs[ControlsType.Clock].Location.Height;

            _canvasForDraw.Location = Location.Location;
            _canvasForDraw.Size = Location.Size;
            
            Bitmap bmp;
            bmp = new Bitmap(Location.Width, Location.Height);
            Graphics.FromImage(bmp).DrawImage(_background, _location.X, _location.Y);
            _canvasForDraw.Image = bmp;
        }

        private bool _visible = true;
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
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
