/*
 * Animated waiting indicator drawn into its own PictureBox, centered horizontally on the parent.
 * Initialize loads the background and the frame list from the skin, takes the size from the first
 * frame and pre-fills the bitmap with the matching background slice; it must run before Draw. Each
 * Draw works out from the ticks elapsed since construction which of eight frames is due, repaints
 * only when that frame changes, and Update pushes the bitmap to the screen. Dispose releases every
 * frame, the bitmap and the box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace TouchAlarm
{
    /// <summary>
    /// Names the first seven frame indices; Draw itself cycles through indices 0 to 7.
    /// </summary>
    enum Sector
	{
        fullWidth=0,
        FromRightToDown=1,
        FromRightToUp=2,
        fullHeight=3,
        dotsCenter=4,
        fromLeftToDown=5,
        fromLeftToUp=6
	}

    partial class WatingCursor:IControl,IDisposable
    {
        private Image _background;
        private PictureBox _canvasForDraw;
        private Rectangle _location;
        /// <summary>
        /// Tick count when the cursor was created; frame selection counts from this moment.
        /// </summary>
        private long time;
        private int sector;
        /// <summary>
        /// Ticks each frame stays on screen; one full turn of eight frames takes 8 × period ticks.
        /// </summary>
        private int period;
        private int newSector;
        private bool _isChanged;
        private bool _isUpdated;
        /// <summary>
        /// Frames from the skin, indexed by sector; since sectors run 0 to 7, at least eight frames
        /// are needed.
        /// </summary>
        private List<Bitmap> _bmp;
        private Control _parentControl;
        private bool _visible;

        /// <summary>
        /// The box is put at index 0 of the parent's controls, in front of its siblings.
        /// </summary>
        public WatingCursor(Control parent)
        {
            sector = (int)Sector.fullWidth;
            period = 100;
            _canvasForDraw = new PictureBox();
            time = Helper.GetTickCount();
            _parentControl = parent;
            _location = new Rectangle();
            _isChanged = true;
            _visible = true;
            _isUpdated = false;

            _parentControl.Controls.Add(_canvasForDraw);
            _parentControl.Controls.SetChildIndex(_canvasForDraw, 0);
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
        /// Получение/установка координат и размеров иконки
        /// </summary>
        public Rectangle Location
        {
            get
            {
                return _location;
            }
            // Replaces only the stored rectangle; the box moves when Initialize next runs.
            set
            {
                _location = value;
            }
        }

        public void RedrawAll()
        {
            _isChanged = true;
            Draw();
        }

        /// <summary>
        /// Отрисовка
        /// </summary>
        /// <returns>
        /// Статус отрисовки
        /// true - требуется обновление
        /// false - обновление не нужно
        /// </returns>
        public bool Draw()
        {
            if (!_isChanged)
            {
                // With period 100, 1250 elapsed ticks give 1250 / 100 = 12 and 12 % 8 = 4, so
                // frame 4 is due.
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
                Graphics g = Graphics.FromImage(_canvasForDraw.Image);
                // The background slice under the cursor is drawn first, so the previous frame is
                // fully covered before the new one goes on top.
                g.DrawImage(_background, -_location.X, -_location.Y);
                // Draws the frame at (0, 0) with the skin's transparent color keyed out, letting
                // the background show around the spinner.
                AlphaAPI.DrawImageTransparent(g, _bmp[sector]);
                g.Dispose();
                _isUpdated = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Обновление
        /// </summary>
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

        /// <summary>
        /// Показать объект
        /// </summary>
        public void Show()
        {
            _canvasForDraw.Show();
        }

        /// <summary>
        /// Спрятать объект
        /// </summary>
        public void Hide()
        {
            _canvasForDraw.Hide();
        }

        /// <summary>
        /// Получить изображение
        /// </summary>
        /// <returns>
        /// Если контрол не имеет изображения, то возвращает null
        /// </returns>
        public Image GetImage()
        {
            return _canvasForDraw.Image;
        }

        /// <summary>
        /// Инициализация, загрузка картинок
        /// </summary>
        public void Initialize()
        {
            // Only the vertical position comes from the skin; the horizontal position is computed
            // below.
            _location.Y = SkinManager.Parametrs[ControlsType.WatingCursor].Location.Y;

            _isChanged = true;
            _background = SkinManager.GetPicture(PictureType.Background);

            _bmp = SkinManager.GetWatingList();
            _location.Width = _bmp[0].Width;
            _location.Height = _bmp[0].Height;
            // Centers the cursor: a 480-pixel-wide parent and a 64-pixel frame give X = 208.
            _location.X = (_parentControl.Width - _location.Width) / 2;
            _canvasForDraw.Location = _location.Location;


            // The bitmap is rebuilt only when missing or when its size no longer matches the first
            // frame.
            if (_canvasForDraw.Image == null || _canvasForDraw.Image.Size != _location.Size)
            {
                if (_canvasForDraw.Image != null)
                {
                    _canvasForDraw.Image.Dispose();
                    _canvasForDraw.Image = null;
                }
                _canvasForDraw.Size = _location.Size;
                // The new bitmap is pre-filled with the background before it is shown, so the box
                // never appears blank before the first Draw.
                Bitmap bmp = new Bitmap(Location.Width, Location.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                    g.DrawImage(_background, -_location.X, -_location.Y);
                _canvasForDraw.Image = bmp;
            }
        }

        /// <summary>
        /// Высвобождение памяти
        /// </summary>
        public void Dispose()
        {
            _background = null;
            // The frames are disposed here, so the list from GetWatingList is owned by this cursor
            // once Initialize has loaded it.
            foreach (Bitmap b in _bmp)
            {
                b.Dispose();
            }
            _bmp.Clear();
            _canvasForDraw.Image.Dispose();
            _parentControl.Controls.Remove(_canvasForDraw);
            _canvasForDraw.Dispose();
        }
    }
}
