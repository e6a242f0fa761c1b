/*
 * Draws a screen header strip holding a localized title (or an FPS counter) and an "HH : MM" clock
 * into a PictureBox placed over the parent control. Initialize must run before Draw, because it
 * loads the fonts, brushes, pictures and position and creates the canvas bitmap. Each frame Draw
 * repaints the bitmap only when something changed, which means a new title, a call to RedrawAll, a
 * new minute or a finished FPS period, and then sets a flag. Update reads that flag and pushes the
 * bitmap to the screen once per repaint.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace TouchAlarm
{
    /// <summary>
    /// Mouse input is ignored, so the header only displays content.
    /// </summary>
    class Header : IControl, IDisposable
    {
        Rectangle _location, _clockLocation;
        string _name;
        bool _visible = true;

        Bitmap _background;
        Bitmap _head;
        /// <summary>
        /// Set by the Name setter and RedrawAll, and cleared after a repaint; it forces the next
        /// Draw to repaint.
        /// </summary>
        bool _isChanged;
        /// <summary>
        /// Set by Draw after it paints and cleared by Update, so the screen is refreshed only after
        /// a new paint.
        /// </summary>
        bool _isUpdated;
        bool _fps;
        uint _fpsTime, _fpsCount;
        PictureBox _canvasForDraw;

        Control _parentControl;

        /// <summary>
        /// Hour and minute shown by the last repaint, compared with the current time to detect a
        /// new minute.
        /// </summary>
        int _hour, _minute;

        int _nameDy;

        Font _HeadFont;
        Font _ClockFont;

        Brush _HeadBrush;
        Brush _ClockBrush;
        Brush _ShadowBrush;

        public Header(Control ParentControl)
        {
            _parentControl = ParentControl;

            _canvasForDraw = new PictureBox();
            _parentControl.Controls.Add(_canvasForDraw);
            // Index 0 places the canvas in front of the parent's other child controls.
            _parentControl.Controls.SetChildIndex(_canvasForDraw, 0);
        }

        public string Name { get { return _name; } set { _isChanged = true; _name = value; } }
        /// <summary>
        /// Restarts FPS measuring from zero at the current tick, so earlier frames are not counted.
        /// </summary>
        public bool Fps { get { return _fps; } set { _fpsCount = 0; _fpsTime = Helper.GetTickCount(); _fps = value; } }


        #region IControl Members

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

        public Rectangle Location
        {
            get { return _location; }
        }

        public void MouseDown(object sender, MouseEventArgs e)
        { }

        public void MouseMove(object sender, MouseEventArgs e)
        { }

        public void MouseUp(object sender, MouseEventArgs e)
        { }

        public void RedrawAll()
        {
            _hour = DateTime.Now.Hour;
            _minute = DateTime.Now.Minute;

            _isChanged = true;
            Draw();
        }
        /// <summary>
        /// Returns true only when it repainted the bitmap. The caller must then call Update to make
        /// the change visible.
        /// </summary>
        public bool Draw()
        {
            if (!_isChanged)
            {
                _isChanged = (_hour != DateTime.Now.Hour ||
                        _minute != DateTime.Now.Minute
                        );
            }

            // для расчета FPS
            uint dt = 0;
            double fps = 0;
            if (_fps)
            {
                dt = Helper.GetTickCount() - _fpsTime;
                _fpsCount++;

                if (dt > 1000)
                {
                    // The division is integer, so the value is whole frames per second. For
                    // example, 30 frames over 1500 ms gives 30000 / 1500 = 20.
                    fps = (_fpsCount * 1000) / dt;
                    _isChanged = true;
                    _fpsCount = 0;
                    _fpsTime = Helper.GetTickCount();
                }
            }
            // /FPS


            if (_isChanged)
            {
                Graphics g = Graphics.FromImage(_canvasForDraw.Image);
                // фон
                g.DrawImage(_background, -_location.X, -_location.Y);

                AlphaAPI.DrawImageTransparent(g, _head);
                SizeF HeadSize = g.MeasureString(l10n.GetString(_name), _HeadFont);
                if (_fps)
                {
                    g.DrawString(fps.ToString(), _HeadFont, _HeadBrush,
                        (_location.Width - (int)HeadSize.Width) / 2, _nameDy);
                }
                else
                {
                    // отанисовка тени заголовка
                    
                    if (SettingManager.HeaderShadow)
                    {
                        g.DrawString(l10n.GetString(_name), _HeadFont, _ShadowBrush,
                            (_location.Width - (int)HeadSize.Width) / 2 + ScreenManager.Size(2),
                            _nameDy + ScreenManager.Size(2)
                            );
                    }

                    // отрисовка заголовка
                    g.DrawString(l10n.GetString(_name), _HeadFont, _HeadBrush,
                        (_location.Width - (int)HeadSize.Width) / 2, _nameDy);
                }

                _hour = DateTime.Now.Hour;
                _minute = DateTime.Now.Minute;
                // Pads both parts to two digits, so 9:05 becomes "09 : 05".
                string str = (_hour < 10 ? "0" : "") + _hour.ToString() + " : " + (_minute < 10 ? "0" : "") + _minute.ToString();
                SizeF s = g.MeasureString(str, _ClockFont);

                g.DrawString(str, _ClockFont, _ClockBrush,
                    _clockLocation.X,
                    _clockLocation.Y);
                g.Dispose();

                // сброс статуса перерисовки
                _isChanged = false;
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

                // Assigning the same image again makes the PictureBox take up the pixels that Draw
                // wrote into it. Update then paints it right away.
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
            _HeadFont = SkinManager.Parametrs[ControlsType.HeaderName].Font;
            _ClockFont = SkinManager.Parametrs[ControlsType.HeaderClock].Font;

            _HeadBrush = SkinManager.Parametrs[ControlsType.HeaderName].Brush;
            _ClockBrush = SkinManager.Parametrs[ControlsType.HeaderClock].Brush;
            _ShadowBrush = SkinManager.Parametrs[ControlsType.Shadow].Brush;

            _nameDy = SkinManager.Parametrs[ControlsType.HeaderName].Location.Y;


            _background = SkinManager.GetPicture(PictureType.Background);
            _head = SkinManager.GetPicture(PictureType.Head);
            _clockLocation = SkinManager.Parametrs[ControlsType.HeaderClock].Location;

            // The header sits at the bottom of the screen when that setting is on, and at the top
            // otherwise. Its size always comes from the head picture.
            if (SettingManager.DownHeader)
                _location = new Rectangle(0, ScreenManager.ScreenHeight - _head.Height, 0, 0);
            else
                _location = new Rectangle(0, 0, 0, 0);

            _location.Width = _head.Width;
            _location.Height = _head.Height;

            _canvasForDraw.Location = _location.Location;
            _canvasForDraw.Height = _location.Height;
            _canvasForDraw.Width = _location.Width;

            // The canvas bitmap is only rebuilt when it is missing or its size no longer matches
            // the head picture. The old bitmap is disposed first, so calling Initialize again does
            // not leak it.
            if (_canvasForDraw.Image == null || _canvasForDraw.Image.Size != _head.Size)
            {
                if (_canvasForDraw.Image != null)
                {
                    _canvasForDraw.Image.Dispose();
                    _canvasForDraw.Image = null;
                }
                _canvasForDraw.Image = new Bitmap(_head);
            }

            GC.Collect();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _background = null; // обьект, созданный в скин-менеджере
            // Only the canvas bitmap and the PictureBox belong to this header, so only they are
            // disposed.
            _canvasForDraw.Image.Dispose();
            _parentControl.Controls.Remove(_canvasForDraw);
            _canvasForDraw.Dispose();
        }

        #endregion


    }
}
