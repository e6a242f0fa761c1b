/*
 * A vertically scrolling container that draws its components into an off-screen bitmap shown by
 * its own PictureBox, placed in front of the parent's controls. Components are stacked top to
 * bottom with a gap. Touch on the PictureBox drags the whole stack, and each event also goes to
 * the component under the finger along with the current offset. Initialize must run before drawing
 * because it creates the bitmap. After that, Draw repaints only when something changed, and Update
 * pushes a finished frame to the screen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace TouchAlarm
{
    class ScrollingList : IControl
    {
        #region Common
        private PictureBox _canvasForDraw;
        private Bitmap _background;
        private Rectangle _location;
        private List<IScrollComponent> _items;
        private IScrollComponent _current_control;

        /// <summary>
        /// Set when the bitmap needs repainting; touch events and any component's Calculate also
        /// set it.
        /// </summary>
        private bool _isChanged;
        /// <summary>
        /// Set after a repaint so Update knows to push it to the screen.
        /// </summary>
        private bool _isUpdated;
        /// <summary>
        /// True while the finger is down; the scroll bar is drawn only then.
        /// </summary>
        private bool _isPushed;

        private int _spaces = ScreenManager.Size(8);
        /// <summary>
        /// Scroll offset added to every item's Y; 0 is the top, and it goes negative as content
        /// moves up.
        /// </summary>
        private int _dislocation;
        /// <summary>
        /// Offset at the moment of the press; drags are measured from it.
        /// </summary>
        private int _temp_dislocation;
        private int _y;
        private int _width;

        private Control _parentControl;

        ControlsType _type;

        public ScrollingList(Control parent, ControlsType Type)
        {
            _type = Type;
            _parentControl = parent;
            _isPushed = false;
            _isChanged = true;
            _isUpdated = false;
            _dislocation = 0;
            _items = new List<IScrollComponent>();

            _canvasForDraw = new PictureBox();     //Create the PictureBox    
            _canvasForDraw.MouseDown += MouseDown;
            _canvasForDraw.MouseMove += MouseMove;
            _canvasForDraw.MouseUp += MouseUp;
            _parentControl.Controls.Add(_canvasForDraw);
            // Index 0 brings the PictureBox to the front of the parent's controls.
            _parentControl.Controls.SetChildIndex(_canvasForDraw, 0);
        }


        /// <summary>
        /// Cached content height for totalSize; 0 means it must be recomputed, as after Clear and
        /// Add.
        /// </summary>
        int size = 0;
        public void Clear()
        {
            lock (_items)
            {
                size = 0;
                _items.Clear();
                GC.Collect();
                _isChanged = true;
            }
        }

        public int GetPosition(IScrollComponent component)
        {
            int result = -1;            
            lock (_items)
            {
                result = _items.IndexOf(component);
            }
            return result;
        }

        public void Add(IScrollComponent component)
        {
            int dy;
            lock (_items)
            {
                dy = 0;
                size = 0;
                if (_items.Count != 0)
                {
                    // The new item goes below the last one: last at Y 0 with height 136 and gap 8
                    // gives Y 144.
                    dy = _items[_items.Count - 1].location.Y + _items[_items.Count - 1].location.Height + _spaces;
                }
                // Width is the skin width less 24 scaled units, leaving room for the scroll bar;
                // the component's Initialize may then set its height.
                component.location = new Rectangle(0, dy, SkinManager.Parametrs[_type].Location.Width - ScreenManager.Size(24), component.location.Height);
                component.Initialize();
                _items.Add(component);
            }
        }

        /// <summary>
        /// Adds item heights and the gaps between them, plus any downward overscroll, and pads the
        /// total so that size plus offset reaches the visible height. Items of 100 and 50 with gap
        /// 8 give 158; with height 300 and offset 0 this is padded to 300, which is not above the
        /// height, so MouseMove does not scroll. The offset terms are those in effect when the
        /// cache was filled.
        /// </summary>
        private int totalSize()
        {
            if (size != 0)
                return size;

            size = -_spaces;
            foreach (IScrollComponent item in _items)
            {
                size += item.location.Height + _spaces;
            }
            
            if (_dislocation > 0)
            {
                size += _dislocation;
            }

            //иначе могут возникать проблемы с перерисовкой
            if (size + _dislocation < Location.Height)
            {
                size += Math.Abs(size + _dislocation - Location.Height);
            }

            return size;
        }

        /// <summary>
        /// Both branches return the negated offset, the distance scrolled: an offset of -120 gives
        /// 120.
        /// </summary>
        private int startPosition()
        {
            if (_dislocation >= 0)
                return -_dislocation;
            else if (_dislocation < 0)
                return -_dislocation;
            
            return 0;
        }

        private void SelectControl(int x, int y)
        {
            lock (_items)
            {
                _current_control = null;
                // Items are searched from last to first, and the tap's screen y becomes content y
                // by removing the offset: with offset -50, tap y 20 tests y 70.
                for (int i = _items.Count - 1; i > -1; --i)
                {
                    if (_items[i].location.Contains(new Point(x,y - _dislocation)))
                    {
                        _current_control = _items[i];
                        break;
                    }
                }
            }
        }
        #endregion

        #region Public methods
        public Point Position { set { _location.Location = value; } }
        public Size Size { set { _location.Size = value; } }

        private bool _visible = true;
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
        #endregion

        #region IControl Members
        public Rectangle Location { get { return _location; } set { _location = value; } }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            _isPushed = true;
            this._y = e.Y;
            // The press-time offset is the base that MouseMove adds the drag distance to.
            this._temp_dislocation = this._dislocation;

            SelectControl(e.X, e.Y);
            if (_current_control != null)
            {
                _current_control.MouseDown(e.X, e.Y, _dislocation);
            }
            _isChanged = true;
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            // A touchscreen moves only while pressed; a mouse under Mono also moves without a button.
            if (e.Button == MouseButtons.None)
                return;
            // Content that fits in view does not scroll. The new offset is the press-time offset
            // plus the drag distance, so -100 dragged 30 down gives -70.
            if (totalSize() > _location.Height)
            {
                _dislocation = _temp_dislocation + ((e.Y) - this._y);
            }

            if (_current_control != null)
            {
                // Moves are passed on so the component can cancel a tap, as ListSelect does.
                _current_control.MouseMove(e.X, e.Y, _dislocation);
            }
            _isChanged = true;
        }

        public void MouseUp(object sender, MouseEventArgs e)
        {
            _isPushed = false;

            if (_current_control != null)
            {
                _current_control.MouseUp(e.X, e.Y, _dislocation);
            }

            _isChanged = true;
        }

        public void RedrawAll()
        {
            lock (_items)
            {
                if (_items.Count > 0)
                {
                    foreach (IScrollComponent item in _items)
                    {
                        // Each item draws through RedrawAll, and Draw then repaints the frame
                        // because _isChanged is set.
                        item.RedrawAll(Graphics.FromImage(_canvasForDraw.Image), _dislocation);
                    }

                    _isChanged = true;
                    _width = _items[0].location.Width;
                }
            }
            Draw();
        }

        public bool Draw()
        {
            lock (_items)
            {
                foreach (IScrollComponent item in _items)
                {
                    // The non-short-circuit OR calls every Calculate, even after one returns true,
                    // so each component's change flag is consumed.
                    _isChanged |= item.Calculate();
                }
            }

            if (_isChanged)
            {
                _isChanged = false;
                // The background slice is drawn first so the items cover it.
                DrawBackground();
                lock (_items)
                {
                    if (_items.Count > 0)
                    {
                        foreach (IScrollComponent item in _items)
                        {
                            item.Draw(Graphics.FromImage(_canvasForDraw.Image), _dislocation);
                        }

                        // The scroll bar is shown only while pressed and only when the content is
                        // taller than the view.
                        if (_isPushed && (totalSize() > _location.Height))
                        {
                            Graphics.FromImage(_canvasForDraw.Image).FillRectangle(new SolidBrush(SkinManager.ScrollBackColor), _location.Width - ScreenManager.Size(18), 0, ScreenManager.Size(12), _location.Height);
                            // Thumb top is height times scrolled distance over total, and its
                            // length is height squared over total: height 300, total 900 and 300
                            // scrolled give a thumb from 100, 100 long.
                            Graphics.FromImage(_canvasForDraw.Image).FillRectangle(new SolidBrush(SkinManager.ScrollColor), _location.Width - ScreenManager.Size(18), _location.Height * startPosition() / totalSize(), ScreenManager.Size(12), _location.Height * _location.Height / totalSize());
                            Graphics.FromImage(_canvasForDraw.Image).DrawRectangle(new Pen(SkinManager.ScrollBorderColor), _location.Width - ScreenManager.Size(18), 0, ScreenManager.Size(12), _location.Height - 1);
                        }
                    }

                    // Set even when there are no items, so the cleared background still reaches
                    // the screen.
                    _isUpdated = true;
                }                
                return true;
            }

            return false;
        }

        private void DrawBackground()
        {
            // The full form background is shifted by the list's position so the visible slice
            // lines up with what lies behind the list.
            Graphics.FromImage(_canvasForDraw.Image).DrawImage(_background, -_location.X, -_location.Y);
        }

        public void Update()
        {
            if (_isUpdated)
            {
                // Assigning the image back to the PictureBox invalidates it, and Update paints it
                // at once.
                _canvasForDraw.Image = _canvasForDraw.Image;
                _canvasForDraw.Update();
                _isUpdated = false;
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
            _background = SkinManager.GetPicture(PictureType.Background);
            // Position and size come from the skin entry for this list's type.
            _location = SkinManager.Parametrs[_type].Location;

            _canvasForDraw.Size = _location.Size;
            _canvasForDraw.Location = _location.Location;

            // A bitmap of the right size is reused; otherwise the old one is disposed and a new
            // one is created.
            if (_canvasForDraw.Image == null || (_canvasForDraw.Image != null && _canvasForDraw.Image.Size != _location.Size))
            {
                if (_canvasForDraw.Image != null)
                {
                    _canvasForDraw.Image.Dispose();
                    _canvasForDraw.Image = null;
                }
                _canvasForDraw.Image = new Bitmap(_location.Width, _location.Height);
            }

            GC.Collect();
            lock (_items)
            {
                foreach (IScrollComponent component in _items)
                {
                    // Components re-measure and may change height, so they are restacked
                    // afterwards.
                    component.Initialize();
                }
            }

            AlignControls();
            GC.Collect();
        }

        public void ClearDislocation()
        {
            _dislocation = 0;
            _temp_dislocation = 0;
        }

        /// <summary>
        /// Restacks from Y 0 with the gap, keeping each item's X, width and height.
        /// </summary>
        public void AlignControls()
        {
            int dy = 0;
            lock (_items)
            {
                foreach (IScrollComponent component in _items)
                {
                    component.location = new Rectangle(component.location.X, dy, component.location.Width, component.location.Height);
                    dy += component.location.Height + _spaces;
                }
            }
        }

        /// <summary>
        /// Disposes the bitmap and the PictureBox after removing it from the parent; the list
        /// cannot be drawn after this.
        /// </summary>
        public void Dispose()
        {
            _background = null;
            lock (_items)
            {
                _items.Clear();
            }

            _canvasForDraw.Image.Dispose();
            _parentControl.Controls.Remove(_canvasForDraw);
            _canvasForDraw.Dispose();
        }
        #endregion
    }
}
