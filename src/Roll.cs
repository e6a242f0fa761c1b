/*
 * Draws a two-digit rolling wheel in its own PictureBox and holds a value from 0 to
 * CountOfDivision - 1, which is 60 by default. Its state is Position, a pixel offset into an
 * endless strip of digit cells, each as tall as the digit image. The value is whichever cell sits
 * in the centred glass window. Dragging moves the strip; on release it coasts under constant
 * deceleration, and then a snap phase aligns the nearest cell and calls OnStop. Initialize must
 * run first. After that the owner calls Draw repeatedly to advance the motion, Update to show it,
 * and RedrawAll to paint the frames and shading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TouchAlarm
{
    partial class Roll : IControl, IDisposable
    {
        PictureBox _canvasForDraw;
        Rectangle _location;

        Bitmap _glassdig;
        Bitmap _dig;
        Bitmap _left, _right;
        Bitmap _bmp;

        Font _font;
        Brush _brush;
        int _value;

        int LinesWidth = 2;

        List<Bitmap> _lst;
        int _count = 60;
        public int ShadowsCount = 7;
        int _glass_start;
        int _position;
        int _dig_heiht;
        bool _isChanged;
        bool _isUpdated;

        double _damping = ScreenManager.Size(300);
        bool _isInertion;
        bool _isInstance;
        int _x0;
        int _dy;
        double _inertion;
        uint _current_time;
        private bool _visible = true;
        private Control _parentControl;
        private string _valueName;
        private ControlsType _type;

        ActionDelegate _onStop;

        public ActionDelegate OnStop
        {
            set { _onStop = value; }
        }

        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                if (_dig_heiht > 0)
                { // Не в конструкторе вызывается
                    Position = _value * _dig_heiht - _glass_start;

                }
            }
        }
        int _dif_y;
        int _old_y;
        int Position
        {
            get
            {
                return _position;
            }
            set
            {
                _isChanged = true;
                _position = value;
                _position %= _dig_heiht * _count;
                if (_position < 0)
                {
                    _position += _dig_heiht * _count;
                }

                int oldValue = _value;
                _value = ((int)Math.Round((double)(_position + _glass_start) / (double)_dig_heiht)) % _count;
                if (_value != oldValue)
                {
                    if (SettingManager.RoolSound)
                    {
                        SoundManager.Beep();
                    }
                }
            }
        }
        public int CountOfDivision
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
            }
        }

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
            get
            {
                return _location;
            }
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            int X = e.X;
            int Y = e.Y;
            _isInertion = false;
            _isInstance = false;
            _inertion = 0;
            _dif_y = Y;
            _old_y = Y;

            _current_time = Helper.GetTickCount();

        }
        public void MouseMove(object sender, MouseEventArgs e)
        {
            // As in ScrollingList: only a pressed move turns the roll.
            if (e.Button == MouseButtons.None)
                return;
            int X = e.X;
            int Y = e.Y;
            Position = Position + (_old_y - Y);
            _old_y = Y;
            if (Helper.GetTickCount() - _current_time > 50)
            {
                _dif_y = _dif_y - Y;
                _inertion = 0;
                if (_dif_y > _dig_heiht || _dif_y < -_dig_heiht)
                { // Для низкой скорости не вычисляем
                    _inertion = (_dif_y * 1000f / (float)(Helper.GetTickCount() - _current_time));
                }
                _current_time = Helper.GetTickCount();
                _dif_y = Y;
            }
        }
        public void MouseUp(object sender, MouseEventArgs e)
        {
            int X = e.X;
            int Y = e.Y;
            // A finger held still since the last speed sample is resampled, so it lifts at rest.
            if (Helper.GetTickCount() - _current_time > 50)
                MouseMove(sender, e);

            if (_inertion > _dig_heiht * 20)
            {
                _inertion = _dig_heiht * 20;
            }
            if (_inertion < -_dig_heiht * 20)
            {
                _inertion = -_dig_heiht * 20;
            }

            _isInertion = true;
            _x0 = Position;
            _current_time = Helper.GetTickCount();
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

        public void RedrawAll()
        {
            _isChanged = true;

            if (SettingManager.RoolShadow)
            {
                LinesWidth = 2;
            }
            else
            {
                LinesWidth = 0;
            }

            Graphics grfx = Graphics.FromImage(_canvasForDraw.Image);
            grfx.DrawImage(_left, 0, 0);
            grfx.DrawImage(_right, _left.Width + _dig.Width / 5, 0);

            if (SettingManager.RoolShadow)
            {
                for (int j = 0; j < LinesWidth; j++)
                {
                    grfx.DrawLine(new Pen(Color.Black), 0, j, _location.Width - 1, j);
                    grfx.DrawLine(new Pen(Color.Black), 0, _location.Height - j - 1, _location.Width - 1, _location.Height - j - 1);
                }

                using (Graphics g = Graphics.FromImage(_bmp))
                    g.Clear(Color.Black);

                for (int j = 0; j < ShadowsCount; j++)
                {
                    AlphaAPI.DrawAlpha(grfx, _bmp, new Point(0, ShadowsCount * LinesWidth - j * LinesWidth), (byte)(255 / ShadowsCount * j));
                    AlphaAPI.DrawAlpha(grfx, _bmp, new Point(0, _location.Height - ShadowsCount * LinesWidth + j * LinesWidth - LinesWidth), (byte)(255 / ShadowsCount * j));
                }
            }
            grfx.Dispose();



            Draw();
        }
        /// <summary>
        ///     return false - if redraw not needed
        /// </summary>
        /// <returns></returns>
        public bool Draw()
        {
            if (_isInertion || _isInstance)
            {
                CalculatePosition();
            }
            if (_isChanged)
            {
                _isChanged = false;

                DrawArea(LinesWidth, _glass_start - LinesWidth, _dig);
                DrawArea(_glass_start, _dig_heiht, _glassdig);
                DrawArea(_glass_start + _dig_heiht, _glass_start - LinesWidth, _dig);

                if (SettingManager.RoolShadow)
                {
                    for (int j = 0; j < ShadowsCount; j++)
                    {
                        DrawArea(LinesWidth * (j + 1), LinesWidth, _lst[j]);
                        DrawArea(_location.Height - LinesWidth * (j + 2), LinesWidth, _lst[j]);
                    }
                }
                _isUpdated = true;
                return true;
            }
            return false;
        }


        void DrawArea(int Y_Start, int Heigh, Bitmap dig)
        {
            int value = (Position + Y_Start) / _dig_heiht % _count;
            int dy = Y_Start; // Y начала вывода
            int y = (Position + Y_Start) % _dig_heiht; // Y цифры
            int heigh = _dig_heiht - y; // высота цифры
            if (dy + heigh > Y_Start + Heigh)
            {
                heigh = Y_Start + Heigh - dy;
            }
            int w = _dig.Width / 10; // Ширина одной цифры
            int h = _dig_heiht; // Высота одной цифры

            Graphics grfx = Graphics.FromImage(_canvasForDraw.Image);
            
            Rectangle dest = new Rectangle(0, 0, w, h);
            Rectangle source = new Rectangle(0, 0, w, h);
            while (dy < Y_Start + Heigh)
            {
                int v = (value / 10) % 10;
                dest.X = _left.Width;
                dest.Y = dy;
                dest.Height = heigh;
                source.X = v * w;
                source.Y = y;
                source.Height = heigh;
                grfx.DrawImage(dig, dest, source, GraphicsUnit.Pixel);

                v = value % 10;
                dest.X = _left.Width + w;
                source.X = v * w;
                grfx.DrawImage(dig, dest, source, GraphicsUnit.Pixel);

                dy += heigh;
                value = (value + 1) % _count;
                heigh = _dig_heiht;
                y = 0;
                if (dy + heigh > Y_Start + Heigh)
                {
                    heigh = Y_Start + Heigh - dy;
                }
            }
            grfx.Dispose();
        }

        void CalculatePosition()
        {
            double t = (Helper.GetTickCount() - _current_time) / 1000.0;
            if (_isInstance)
            {
                int last = _dy;
                if ((Position + _glass_start) % _dig_heiht > _dig_heiht / 2)
                {
                    _dy = 1;
                }
                else
                {
                    _dy = -1;
                }

                if ((Position + _glass_start) % _dig_heiht == 0 || last * _dy < 0)
                {
                    Value = Value;
                    _isInstance = false;
                    Loger.writeToLog("Roll stop: " + Value.ToString() + " " + Name);

                    if (_onStop != null)
                    {
                        _onStop(this);
                    }

                }
                else
                {
                    Position = (int)(_x0 + _dy * ScreenManager.Size(200) * t);
                }
            }
            if (_isInertion)
            {
                if (_inertion > 0)
                {
                    Position = (int)(_x0 + _inertion * t - _damping * t * t / 2);
                    if ((_inertion - _damping * t) < 0)
                    {

                        _isInertion = false;
                        _isInstance = true;
                        _x0 = Position;
                        if ((Position + _glass_start) % _dig_heiht > _dig_heiht / 2)
                        {
                            _dy = 1;
                        }
                        else
                        {
                            _dy = -1;
                        }

                        _current_time = Helper.GetTickCount();
                        return;
                    }
                }
                else
                {
                    Position = (int)(_x0 + _inertion * t + _damping * t * t / 2);
                    if ((_inertion + _damping * t) > 0)
                    {
                        _isInertion = false;
                        _isInstance = true;
                        _x0 = Position;
                        if ((Position + _glass_start) % _dig_heiht > _dig_heiht / 2)
                        {
                            _dy = 1;
                        }
                        else
                        {
                            _dy = -1;
                        }
                        _current_time = Helper.GetTickCount();
                    }
                }
            }
        }

        public bool IsStop
        {
            get
            {
                return !_isInertion && !_isInstance;
            }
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

            if (_canvasForDraw.Image == null ||
                _canvasForDraw.Image.Size != _location.Size)
            {


                if (_canvasForDraw.Image != null)
                {
                    _canvasForDraw.Image.Dispose();
                    _canvasForDraw.Image = null;
                }

                _canvasForDraw.Image = new Bitmap(Location.Width, Location.Height);
                if (_bmp != null)
                    _bmp.Dispose();
                _bmp = new Bitmap(Location.Width, LinesWidth);

            }


            GC.Collect();
            Value = Value;
            _isChanged = true;
            _isUpdated = false;
            Draw();

        }

        public void Dispose()
        {

            _dig = null;
            _glassdig = null;
            _left = null;
            _right = null;
            _bmp.Dispose();
            _bmp = null;
            _lst = null;

            _onStop = null;


            _canvasForDraw.Image.Dispose();
            _parentControl.Controls.Remove(_canvasForDraw);
            _canvasForDraw.Dispose();

        }

        public string Name
        {
            get
            {
                return _valueName;
            }
            set
            {
                _valueName = value;
            }
        }
    }
}
