using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace TouchAlarm
{
    partial class Roll : IControl, IDisposable
    {
#if VERSION_1_8
        private PictureBox _canvasForDraw;
        private bool _isChanged;
        private bool _isUpdated;
        private Rectangle _location;
        private Bitmap _glassdig;
        private Bitmap _dig;
        private Bitmap _left;
        private Bitmap _right;
        private Bitmap _bmp;
        private Font _font;
        private Brush _brush;
        private List<Bitmap> _lst;

        private Control _parentControl;

        private string _valueName;

        private ActionDelegate _onStop;
        public ActionDelegate OnStop
        {
            set{ _onStop = value;}
        }



        /// <summary>
        /// Before Initialize the digit height is 0, so only the number is kept, and Initialize
        /// reapplies it later. Afterwards the position is set so that the value's cell lies exactly
        /// in the glass window.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                _value = value;
                if (_dig_heiht>0)
                    Position = _value * _dig_heiht - _glass_start;
            }
        }

        /// <summary>
        /// _isInertion means coasting after release, and _isInstance means snapping to a cell. When
        /// both are false the wheel is still.
        /// </summary>
        private bool _isInertion;
        private bool _isInstance;

        private ControlsType _type;

        /// <summary>
        /// _inertion is the release speed in pixels per second; it is positive when the finger
        /// moved up. _current_time is the tick count at which the current motion phase or speed
        /// sample began.
        /// </summary>
        private double _inertion;
        private uint _current_time;
        private int _position;
        private int Position
        {
            get { return _position; }
            set
            {
                _isChanged = true;
                // Wraps the offset into 0 to height × count - 1. C# % keeps the dividend's sign,
                // hence the correction below. With 40 px cells and 60 values the strip is 2400 px,
                // so -10 becomes 2390.
                _position = value % (_dig_heiht * _count);
                if (_position < 0)
                    _position += _dig_heiht * _count;

                int v = _value;
                // With a glass window starting at 40 and 40 px cells, Position 90 gives round(130
                // / 40) = 3. A change of value beeps when RoolSound is on.
                _value = (int)(Math.Round((double)(_position + _glass_start) / _dig_heiht)) % _count;
                if ((_value != v) && ((SettingManager.RoolSound)))
                    SoundManager.Beep();
            }
        }
        private int _dig_heiht;
        private int _value;
        private int _glass_start;
        /// <summary>
        /// Height of the border lines and of each shading band. RedrawAll sets it to 2 when
        /// RoolShadow is on and to 0 when it is off.
        /// </summary>
        int LinesWidth = 2;
        private int _x0;
        private int _dy;
        private int _dif_y;
        private int _old_y;

        private int _count = 60;
        public int CountOfDivision 
        {
            get { return _count; }
            set { _count = value; }
        }

        public string Name 
        {
            get { return _valueName; }
            set { _valueName = value; }
        }

        public int ShadowsCount = 7;

        /// <summary>
        /// Deceleration while coasting, in pixels per second squared, scaled by ScreenManager.Size.
        /// </summary>
        double _damping = ScreenManager.Size(300);

        bool _visible = true;

        public Roll(Control Parent, ControlsType Type)
        {
            _parentControl = Parent;

            _canvasForDraw = new PictureBox();
            _canvasForDraw.MouseDown += new MouseEventHandler(MouseDown);
            _canvasForDraw.MouseMove += new MouseEventHandler(MouseMove);
            _canvasForDraw.MouseUp += new MouseEventHandler(MouseUp);
            _parentControl.Controls.Add(_canvasForDraw);
            _parentControl.Controls.SetChildIndex(_canvasForDraw, 0);

            _type = Type;
        }

        public Rectangle Location
        {
            get { return _location; }
        }

        /// <summary>
        /// A touch halts coasting or snapping at once and starts a new speed sample at this point
        /// and time.
        /// </summary>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            int x=e.X,y=e.Y;
            _isInertion = false;
            _isInstance = false;
            _inertion = 0;

            _dif_y = y;
            _old_y = y;

            _current_time = Helper.GetTickCount();
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            int x = e.X, y = e.Y;

            // Moving the finger up (a smaller y) advances the strip by the same number of pixels.
            Position += _old_y - y;

            _old_y = y;

            // Once 50 ms or more have passed, the speed is resampled from the distance moved since
            // the last sample. A move of one cell or less gives 0, so a slow drag ends without a
            // flick. For example, 120 px in 100 ms with 40 px cells gives 1200 px/s.
            if (Helper.GetTickCount() - _current_time > 50)
            {
                _dif_y -= y;
                _inertion = 0;
                if (Math.Abs(_dif_y) > _dig_heiht)
                    _inertion = _dif_y * 1000.0f / (Helper.GetTickCount() - _current_time);
                _current_time = Helper.GetTickCount();
                _dif_y = y;
            }
        }

        public void MouseUp(object sender, MouseEventArgs e)
        {
            int x = e.X, y = e.Y;
            // A finger held still since the last speed sample is resampled, so it lifts at rest.
            if (Helper.GetTickCount() - _current_time > 50)
                MouseMove(sender, e);

            // Caps the speed at 20 cells per second, which is ±800 px/s for 40 px cells.
            if (_inertion > _dig_heiht * 20)
                _inertion = _dig_heiht * 20;
            if (_inertion < -_dig_heiht * 20)
                _inertion = -_dig_heiht * 20;

            // Coasting starts even at zero speed; CalculatePosition then hands over to snapping on
            // the first frame after time has passed.
            _isInertion = true;
            _x0 = Position;
            _current_time = Helper.GetTickCount();
        }

        public bool Visible
        {
            get { return _visible; }
            set{ _visible = value; }
        }
#endif








#if VERSION_1_8
                using (Graphics bg = Graphics.FromImage(_bmp))
                    bg.Clear(Color.Black);
                for (int i = 0; i < ShadowsCount; i++)
                {
                    // Alpha is 255 / 7 × i in integer maths: 0, 36 and so on up to 216. At the top
                    // the strip for i sits at y = 14 - 2i, so the darkest band is nearest the
                    // edge; the bottom mirrors this.
                    AlphaAPI.DrawAlpha(g, _bmp, new Point(0, ShadowsCount * LinesWidth - i * LinesWidth), (byte)(255 / ShadowsCount * i));
                    AlphaAPI.DrawAlpha(g, _bmp, new Point(0, Location.Height - ShadowsCount * LinesWidth + i * LinesWidth - LinesWidth), (byte)(255 / ShadowsCount * i));
                }
            }
#endif









#if VERSION_1_8
        /// <summary>
        /// Paints rows Y_Start to Y_Start + Heigh of the digit column, cell by cell. The first cell
        /// is cut at offset p, and each slice draws the tens glyph and the ones glyph, with glyph k
        /// taken at k × width / 10. For example, with 40 px cells, Position 100 and Y_Start 2, cell
        /// 102 / 40 = 2 shows 02 from p = 22 for 18 px, and then cell 3 is drawn from its top.
        /// </summary>
        private void DrawArea(int Y_Start, int Heigh, Bitmap dig)
        {
            int d = (Position + Y_Start) / _dig_heiht % _count;
            int y = Y_Start;
            int p = (Position + Y_Start) % _dig_heiht;
            int h = _dig_heiht - p;
            if ((y + h) > Y_Start + Heigh)
                h = Y_Start + Heigh - y;
#endif



#if VERSION_1_8
            Rectangle l1 = new Rectangle(0, 0, di_wight, di_height);
            Rectangle l2 = new Rectangle(0, 0, di_wight, di_height);
            while (y < Y_Start + Heigh)
            {
                int i2 = d / 10 % 10;
                l1.X = _left.Width;
                l1.Y = y;
                l1.Height = h;
#endif


        




#if VERSION_1_8
                // Wraps after the last value, so with 60 values the cell after 59 shows 00.
                d = (d + 1) % _count;
                h = _dig_heiht;
                p = 0;
                if ((y + h) > Y_Start + Heigh)
                    h = Y_Start + Heigh - y;
            }
        }
#endif



#if VERSION_1_8
                // Stops on exact alignment or when the direction flips, which means the boundary
                // was just crossed. Value = Value then sets the exact aligned position before
                // OnStop fires.
                if (((Position + _glass_start) %  _dig_heiht == 0) || (d * _dy < 0))
                {
                    Value = Value;
                    _isInstance = false;
                    Loger.writeToLog("Roll stop: " + Value.ToString() + " " +  Name);
                    if (_onStop!=null)
                        _onStop(this);
                }
                else
                    Position = (int)(_x0 + _dy * ScreenManager.Size(200) * t);
            }
#endif

#if VERSION_1_8
            if (_isInertion)
            {
                if (_inertion > 0)
                {
                    // Forward coasting follows x0 + v·t - a·t²/2 and ends when the speed v - a·t
                    // turns negative; the backward branch mirrors this. The handover records the
                    // point reached as the snap's start and picks the snap's direction.
                    Position = (int)(_x0 + _inertion * t - _damping * t * t / 2);
                    if (_inertion - _damping*t<0)
                    {
                        _isInertion = false;
                        _isInstance = true;
                        _x0 = Position;
                        if ((Position + _glass_start) % _dig_heiht > _dig_heiht / 2)
                            _dy = 1;
                        else
                            _dy = -1;
                        _current_time = Helper.GetTickCount();
                        return;
                    }
                }
                else
                {
                    Position = (int)(_x0 + _inertion * t + _damping * t * t / 2);
                    if (_inertion + _damping * t > 0)
                    {
                        _isInertion = false;
                        _isInstance = true;
                        _x0 = Position;
                        if ((Position + _glass_start) % _dig_heiht > _dig_heiht / 2)
                            _dy = 1;
                        else
                            _dy = -1;
                        _current_time = Helper.GetTickCount();
                    }
                }
            }
        }
#endif


#if VERSION_1_8
        /// <summary>
        /// Shows the bitmap only after Draw has painted it, reassigning the same image so the box
        /// repaints.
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
        /// Loads the skin images for this wheel's type and derives the geometry. The width is both
        /// frames plus two digit widths, and the glass window is centred: a 120 px tall wheel with
        /// 40 px digits gets _glass_start = 40.
        /// </summary>
        public void Initialize()
        {
            _location = SkinManager.Parametrs[_type].Location;

            _dig = SkinManager.GetPicture(PictureType.DigitsNumber);
            _glassdig = SkinManager.GetPicture(PictureType.DigitsNumberUnderGlass);
            _lst = SkinManager.GetDigitsShadowList(_dig, ShadowsCount);
            _font = SkinManager.Parametrs[_type].Font;
            _brush = SkinManager.Parametrs[_type].Brush;
             _left = SkinManager.GetPicture(PictureType.DigitsLeft, _location.Height);
            _right = SkinManager.GetPicture(PictureType.DigitsRight, _location.Height);
            _dig_heiht = _dig.Height;
            _location.Width = _left.Width + _dig.Width / 5 + _right.Width;

            _isInertion = false;
            _isInstance = false;
            _inertion = 0;
            _glass_start = (_location.Height - _dig_heiht) / 2;

            _canvasForDraw.Location = Location.Location;
            _canvasForDraw.Size = Location.Size;

            // The canvas bitmap and the shading strip are created only when missing or when the
            // size changed, so a repeated Initialize reuses them.
            if ((_canvasForDraw.Image == null) || (_canvasForDraw.Image.Size != _location.Size))
            {
                 if (_canvasForDraw.Image != null)
                {
                    _canvasForDraw.Image.Dispose();
                    _canvasForDraw.Image = null;
                } 
                _canvasForDraw.Image = (Image)new Bitmap(Location.Width, Location.Height);
                if (_bmp != null)
                    _bmp.Dispose();
                _bmp = new Bitmap(Location.Width, LinesWidth);
             }

            GC.Collect();

            Value = Value;
            
            _isChanged = true;
            _isUpdated = false;
            // Paints only the digit column; the frames and shading come from RedrawAll.
            Draw();
        }
#endif

        #region Члены IDisposable


        #endregion

    }
}
