namespace TouchAlarm
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal partial class Clock : IControl, IDisposable
    {













    }
}
#if VERSION_1_8

        public void RedrawAll()
        {
            _isChanged = true;
            Draw();
        }

        /// <summary>
        /// Returns true when it repainted the bitmap, and false when the shown time is still
        /// current and nothing forced a redraw.
        /// </summary>
        public bool Draw()
        {
            if (!_isChanged)
                _isChanged = (hour != System.DateTime.Now.Hour || minute != System.DateTime.Now.Minute);

            if (_isChanged)
            {
                int dig_wight = SkinManager.Parametrs[ControlsType.Clock].Location.Width;
                int dig_heigth = SkinManager.Parametrs[ControlsType.Clock].Location.Height;
                // Centres five equal cells: with a 240 px wide strip and 40 px digits, x0 = (240 -
                // 200) / 2 = 20.
                int x0 = (_location.Width - dig_wight * 5) / 2;

                Graphics g = Graphics.FromImage(_canvasForDraw.Image);

                // Shifting the background by minus the strip's own position copies the part of the
                // background that lies under the strip, which erases the previous digits.
                g.DrawImage(_background, -_location.X, -_location.Y);

                hour = System.DateTime.Now.Hour;
                minute = System.DateTime.Now.Minute;

                // At 09:05 the cells get 0, 9, the -1 glyph, 0 and 5. DateTime.Hour runs from 0 to
                // 23, so the clock reads in 24-hour form.
                AlphaAPI.DrawFullAlpha(g, new Rectangle(x0, 0, dig_wight, dig_heigth), SkinManager.GetClockNumberPath(hour / 10));
                AlphaAPI.DrawFullAlpha(g, new Rectangle(x0 + dig_wight, 0, dig_wight, dig_heigth), SkinManager.GetClockNumberPath(hour % 10));
                AlphaAPI.DrawFullAlpha(g, new Rectangle(x0 + dig_wight * 2, 0, dig_wight, dig_heigth), SkinManager.GetClockNumberPath(-1));
                AlphaAPI.DrawFullAlpha(g, new Rectangle(x0 + dig_wight * 3, 0, dig_wight, dig_heigth), SkinManager.GetClockNumberPath(minute / 10));
                AlphaAPI.DrawFullAlpha(g, new Rectangle(x0 + dig_wight * 4, 0, dig_wight, dig_heigth), SkinManager.GetClockNumberPath(minute % 10));
                return true;
            }

            return false;
        }

        public void Update()
        {
            if (_isChanged)
            {
                _isChanged = false;
                // The bitmap was changed in place, so it is assigned again to make the box repaint
                // it. Update then paints at once.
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
        /// X stays 0 and the width is the parent's full width, so the strip spans the parent at the
        /// skin's Y and digit height. The bitmap made here is the one Draw paints into.
        /// </summary>
        public void Initialize()
        {
            _location.Y = SkinManager.Parametrs[ControlsType.Clock].Location.Y;
            _isChanged = true;
            _background = SkinManager.GetPicture(PictureType.ShadowBackground);
            _location.Width = _parentControl.Width;
            _location.Height = SkinManager.Parametrs[ControlsType.Clock].Location.Height;

            _canvasForDraw.Location = Location.Location;
            _canvasForDraw.Size = Location.Size;
            Bitmap bmp = new Bitmap(Location.Width, Location.Height);
            Graphics g = Graphics.FromImage(bmp);

            g.DrawImage(_background, _location.X, _location.Y);


            _canvasForDraw.Image = bmp;
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }


        /// <summary>
        /// Уничтожает локальные объекты.
        /// </summary>
        public void Dispose()
        {
            // The canvas bitmap made in Initialize is disposed here; the skin background is only
            // dereferenced.
            _background = null;
            _canvasForDraw.Image.Dispose();
            _parentControl.Controls.Remove(_canvasForDraw);
            _canvasForDraw.Dispose();
        }
    }
}
#endif
