/*
 * Draws a strip with an arrow the user drags along a pole into its own PictureBox; pushing the
 * arrow past the far end fires the onSlide delegate. After release the arrow runs back to the
 * start at a constant speed. Initialize must follow setting Text and precede Draw, because it
 * creates the drawing image, places the text and loads the bitmaps that Dislocation and MouseDown
 * measure with. Draw repaints the image only when something changed, and Update puts it on screen.
 * The text brightness pulses over time, which also causes repaints.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using TouchAlarm;

using TouchAlarm.Helpers;

namespace TouchAlarm
{
    class Slider : IControl, IDisposable
    {
        private Bitmap _background;
        private Bitmap _arrow;
        private PictureBox _canvasForDraw;
        private Rectangle _location;
        private Rectangle _arrowPole;
        private Point _textPoint;
        private Boolean _isPushed;
        private Boolean _isChanged;
        private Boolean _isSliding;
        private Boolean _isInertion;
        private String _text;

        private int _x;
        private int _dislocation; // Offset from arrow pole beginning.
        private int _startDislocation;
        /// <summary>
        /// _x0 is the arrow offset at release and _current_time the tick count then; together with
        /// _damping they drive the return run.
        /// </summary>
        private int _x0;
        private int _color;

        private uint _current_time;
        private uint _animationTime;
        /// <summary>
        /// Return speed in offset units per second, scaled through ScreenManager.Size.
        /// </summary>
        private double _damping;
        ActionDelegate _onSlide;

        private Control _parentControl;

        public Control ParentControl { get { return _parentControl; } set { _parentControl = value; } }


        public ActionDelegate onSlide { set { _onSlide = value; } }

        private Boolean _visible = true;

        public Slider(Control parent)
        {
            // Start of the text pulse period used by Draw.
            _animationTime = Helper.GetTickCount();

            _parentControl = parent;
            
            _damping = ScreenManager.Size(800);
            _dislocation = 0;
            _isPushed = false;
            _location = new Rectangle();

            _canvasForDraw = new PictureBox();
            _parentControl.Controls.Add(_canvasForDraw);
            // Child index 0 puts the canvas in front of the parent's other controls.
            _parentControl.Controls.SetChildIndex(_canvasForDraw, 0);


            _canvasForDraw.MouseDown += new MouseEventHandler(MouseDown);
            _canvasForDraw.MouseMove += new MouseEventHandler(MouseMove);
            _canvasForDraw.MouseUp += new MouseEventHandler(MouseUp);

        }


        public Rectangle Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
            }
        }

        /// <summary>
        /// Clamps every assignment to the range from 0 to the pole width minus the arrow width. An
        /// assignment beyond the upper end fires onSlide only the first time per gesture, because
        /// _isSliding stays set until the next MouseDown clears it.
        /// </summary>
        private int Dislocation
        {
            get
            {
                return _dislocation;
            }
            set
            {
                _dislocation = value;
                if (_dislocation < 0)
                    _dislocation = 0;
                if (_dislocation > (_arrowPole.Width - _arrow.Width))
                {
                    _dislocation = _arrowPole.Width - _arrow.Width;
                    if (!_isSliding && _onSlide != null)
                    {
                        Loger.writeToLog("OnSlide");
                        _onSlide(this);
                    }
                    _isSliding = true;
                }
            }
        }

        public void MouseDown(Object sender, MouseEventArgs e)
        {
            _x = e.X;

            _isSliding = false;
            // Only a press whose X falls on the arrow grabs it; the vertical position is not
            // checked, and a press elsewhere still clears _isSliding. A grab also stops a running
            // return.
            if (_x >= (_dislocation + _arrowPole.X) && _x <= _dislocation + _arrowPole.X + _arrow.Width)
            {
                _isInertion = false;
                _startDislocation = _dislocation;
                _isPushed = true;
                Loger.writeToLog("Start slide");
            }
        }

        public void MouseMove(Object sender, MouseEventArgs e)
        {
            if (_isPushed)
            {
                _isChanged = true;
                // The arrow follows the pointer's shift since the press; for example, a press at
                // 30 with the arrow at 0 and a move to 130 gives 100 before clamping.
                Dislocation = _startDislocation + e.X - _x;
            }
        }

        public void MouseUp(Object sender, MouseEventArgs e)
        {
            if (_isPushed)
                Loger.writeToLog("Stop slide");
            _isPushed = false;
            _isChanged = true;
            // Every release starts the return run from the current offset, even when the arrow was
            // not grabbed.
            _isInertion = true;
            _x0 = Dislocation;
            _current_time = Helper.GetTickCount();
        }

        public void RedrawAll()
        {
            _isChanged = true;
            Draw();
        }

        public bool Draw()
        {
            if (_isInertion)
            {
                CalculatePosition();
            }

            if (!String.IsNullOrEmpty(_text))
            {
                // Grey level as a triangle wave from 228 down to 100 and back, repeating every
                // 1024 ms. The elapsed ticks divided by 4, modulo 256, lie in 0 to 255, and their
                // distance from 128 ranges from 0 to 128. At 0 ms the level is 228; at 512 ms it
                // is 100.
                int c = 100 + (int)Math.Abs((128L - ((Helper.GetTickCount() - _animationTime) / 4) % 256));
                if (_color != c)
                {
                    _color = c;
                    _isChanged = true;
                }
            }

            // Nothing is painted unless the position, the grey level or RedrawAll asked for it;
            // the return value tells the caller whether the image changed.
            if (_isChanged)
            {

                using (Graphics g = Graphics.FromImage(_canvasForDraw.Image))
                {
                    g.DrawImage(_background, 0, 0);
                    if (!String.IsNullOrEmpty(_text))
                    {
                        Brush brush = new SolidBrush(Color.FromArgb(_color, _color, _color));
                        using (Graphics text = Graphics.FromImage(_canvasForDraw.Image))
                            text.DrawString(l10n.GetString(_text), SkinManager.Parametrs[ControlsType.Slider].Font, brush, _textPoint.X, _textPoint.Y);
                        brush.Dispose();
                    }
                    // The arrow is drawn last, over the text, at the pole's X plus the current
                    // offset.
                    AlphaAPI.DrawImageTransparent(g, _arrow, new Point(_dislocation + _arrowPole.X, _arrowPole.Y));
                }
                _isChanged = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves linearly back: offset = _x0 - _damping × seconds since release. For example, from
        /// 400 at a speed of 800 the offset is 200 after 0.25 s and 0 after 0.5 s, where the setter
        /// clamps it and the run ends.
        /// </summary>
        private void CalculatePosition()
        {
            _isChanged = true;
            double time = (Helper.GetTickCount() - _current_time) / 1000.0;
            Dislocation = (int)(_x0 - _damping * time);

            if (Dislocation == 0)
            {
                _isInertion = false;
            }
        }

        public void Update()
        {
            _canvasForDraw.Image = _canvasForDraw.Image; // hack to the refresh!!!!!
            // Update paints the invalidated canvas at once instead of waiting for the message
            // queue.
            _canvasForDraw.Update();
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

            _isChanged = true;            
            _isInertion = false;
            _background = SkinManager.GetPicture(PictureType.Slider);
            _arrow = SkinManager.GetPicture(PictureType.Arrow);
            _location = SkinManager.Parametrs[ControlsType.Slider].Location;
            // The slider takes its position from the skin but its size from the background bitmap.
            _location.Width = _background.Width;
            _location.Height = _background.Height;

            // The pole rectangle is used in the canvas's own coordinates, both for hit testing and
            // for drawing the arrow.
            _arrowPole = SkinManager.Parametrs[ControlsType.ArrowPole].Location;


            _canvasForDraw.Location = Location.Location;
            _canvasForDraw.Size = Location.Size;
            Bitmap image = new Bitmap(Location.Width, Location.Height);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.DrawImage(_background, 0, 0);                
                _canvasForDraw.Image = image;
                SizeF strSize = g.MeasureString(l10n.GetString(_text), SkinManager.Parametrs[ControlsType.Slider].Font);
                // Centres the text horizontally in the area right of the arrow's width, and
                // vertically on the arrow's height at the pole. For example, a width of 480, an
                // arrow 80 wide and text 200 wide give X 80 + 100 = 180.
                _textPoint = new Point(_arrow.Width + (_location.Width - _arrow.Width - (int)strSize.Width) / 2, _arrowPole.Y + (_arrow.Height - (int)strSize.Height) / 2);
            }
        }



        /// <summary>
        /// Only stores the flag; showing and hiding go through Show and Hide.
        /// </summary>
        public Boolean Visible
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


        public String Text
        {
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// The skin bitmaps are only dropped, not disposed; the drawing image and the canvas are
        /// disposed, and the canvas is removed from the parent's controls.
        /// </summary>
        public void Dispose()
        {
            _background = null;
            _arrow = null;
            _canvasForDraw.Image.Dispose();
            _parentControl.Controls.Remove(_canvasForDraw);
            _canvasForDraw.Dispose();
        }
    }
}
