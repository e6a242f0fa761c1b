/*
 * Shows one fixed skin image on its own PictureBox, drawn over the part of the shared background
 * that lies beneath it. The owner sets ControlType and ImageType, calls Initialize to fetch the
 * bitmaps and size the canvas, then calls Draw to composite into the canvas bitmap and Update to
 * put it on screen. RedrawAll forces a draw. Touch events are ignored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TouchAlarm
{
    class Picture : IControl, IDisposable
    {
        private Rectangle _location;
        private Bitmap _background;
        private Bitmap _img;
        private ControlsType _controlType;
        private PictureType _imgType;
        private bool _isChanged;
        private bool _isUpdated;
        private PictureBox _canvasForDraw;
        private Control _parentControl;

        public ControlsType ControlType { set { _controlType = value; } }
        public PictureType ImageType { set { _imgType = value; } }

        private bool _visible = true;

        /// <summary>
        /// The canvas goes in at child index 0, in front of the parent's other controls.
        /// </summary>
        public Picture(Control ParentControl) {
            _parentControl = ParentControl;
            _canvasForDraw = new PictureBox();
            _parentControl.Controls.Add(_canvasForDraw);
            _parentControl.Controls.SetChildIndex(_canvasForDraw, 0);
        }

        #region IControl Members

        /// <summary>
        /// Only stores the flag. What appears on screen is changed by Show and Hide.
        /// </summary>
        public bool Visible { 
            get {
                return _visible;
            } 
            set { 
                _visible = value;
            }
        }

        public Rectangle Location { get { return _location; } }

        public void MouseDown(object sender, MouseEventArgs e)
        {
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
        }

        public void MouseUp(object sender, MouseEventArgs e)
        {
        }

        public void RedrawAll()
        {
            _isChanged = true;
            Draw();
        }

        /// <summary>
        /// Draws only when the changed flag is set, and RedrawAll is the only code here that sets
        /// it. Initialize must have run first. The background is drawn at the control's negated
        /// position, so the canvas holds the part of it lying under the control, and the image goes
        /// on top through AlphaAPI.DrawImageTransparent.
        /// </summary>
        public bool Draw()
        {
            if (_isChanged)
            {
                Graphics.FromImage(_canvasForDraw.Image).DrawImage(_background, -_location.X, -_location.Y);
                AlphaAPI.DrawImageTransparent(Graphics.FromImage(_canvasForDraw.Image), _img);
                _isChanged = false;
                _isUpdated = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the canvas on screen at most once per successful Draw.
        /// </summary>
        public void Update() {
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
        #endregion

        public Image GetImage() {
            return _canvasForDraw.Image;
        }

        /// <summary>
        /// Call after ControlType and ImageType are set and before Draw. The layout lookup in
        /// ControlsParam throws for a control type the skin does not define. The canvas bitmap is
        /// kept when its size still matches the layout and is replaced otherwise.
        /// </summary>
        public void Initialize()
        {
            _background = SkinManager.GetPicture(PictureType.Background);
            _img = SkinManager.GetPicture(_imgType);
            _location = SkinManager.Parametrs[_controlType].Location;
            _canvasForDraw.Location = _location.Location;
            _canvasForDraw.Height = _location.Height;
            _canvasForDraw.Width = _location.Width;
            if (_canvasForDraw.Image == null || _canvasForDraw.Image.Size != _location.Size) {
                if (_canvasForDraw.Image != null) {
                    _canvasForDraw.Image.Dispose();
                    _canvasForDraw.Image = null;
                }
                _canvasForDraw.Image = new Bitmap(_location.Width, _location.Height);
            }
            GC.Collect();
        }

        #region IDisposable Members

        /// <summary>
        /// The skin bitmaps are only dereferenced, not disposed, because they belong to
        /// SkinManager's shared cache. The canvas bitmap and the PictureBox belong to this object
        /// and are disposed.
        /// </summary>
        public void Dispose()
        {
            _background = null;
            _img = null;
            _canvasForDraw.Image.Dispose();
            _parentControl.Controls.Remove(_canvasForDraw);
            _canvasForDraw.Dispose();
        }

        #endregion
    }
}
