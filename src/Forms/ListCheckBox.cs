/*
 * Scroll-list row that flips a boolean when tapped. MouseDown records the press, MouseMove cancels
 * it once the finger travels too far vertically, and MouseUp toggles Checked, optionally vibrates,
 * logs and calls onChange. Initialize must run after location's width is set and before Draw,
 * because it loads the skin bitmaps and fonts and sets the row height. Setting Checked from code
 * does not call onChange.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    class ListCheckBox : IScrollComponent
    {
        private Rectangle _location;
        private Bitmap _back;
        private Bitmap _on_img;
        private Bitmap _off_img;
        private Bitmap _left;
        private Bitmap _right;

        private Color _transpColor;
        /// <summary>
        /// Y of the last press, compared in MouseMove to tell a tap from a scroll drag.
        /// </summary>
        private int _old_y;
        /// <summary>
        /// Vertical offset that centers the name text in the row, computed in Initialize.
        /// </summary>
        private int _name_dy;
        private ActionDelegate _onChange;
        private bool _isPushed;
        /// <summary>
        /// Set true in the constructor and never changed here, so isChanged always reports true.
        /// </summary>
        private bool _isChanged;
        private bool _isChecked;
        private string _name;

        private Font _NameFont;
        private Brush _NameBrush;
        private Brush _ShadowBrush;

        public ListCheckBox()
        {
            _name = "";
            _isPushed = false;
            _isChanged = true;
            _location = new Rectangle();
        }

        #region Properties

        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        public bool Checked
        {
            set { _isChecked = value; }
            get { return _isChecked; }
        }

        public Rectangle location
        {
            get { return _location; }
            set { _location = value; }
        }

        #endregion Properties

        #region IScrollComponent interface implementation

        public void MouseDown( int x, int y, int y_dislocation )
        {
            _old_y = y;
            _isPushed = true;
        }

        public void MouseMove( int x, int y, int y_dislocation )
        {
            // The tap is cancelled once vertical travel exceeds ScreenManager.Size(20). For
            // example, with a 20 px threshold, a press at y=100 moved to 125 cancels, while a move
            // to 115 does not. Moving back does not re-arm the tap.
            if ( Math.Abs( y - _old_y ) > ScreenManager.Size(20) )
                _isPushed = false;
        }

        /// <summary>
        /// Any exception from vibration, logging or the onChange handler stops animation, logs the
        /// message and stack, closes the log and exits the application.
        /// </summary>
        public void MouseUp( int x, int y, int y_dislocation )
        {
            try
            {
                if ( _isPushed )
                {
                    if (SettingManager.ViboEffect)
                        SystemManager.Vibrate();

                    Checked = !Checked;
                    Loger.writeToLog( "Check box changed: " + Name + " = " + Checked.ToString() );
                    if ( _onChange != null )
                    {
                        _onChange( this );
                    }
                }

                // Cleared so that a later MouseUp with no new MouseDown does nothing.
                _isPushed = false;
            }
            catch( System.Exception ex )
            {
                SlideController.StopAnimation();
                Loger.writeToLog( ex.Message );
                Loger.writeToLog( ex.StackTrace );
                Loger.StopLog();
                Application.Exit();
            }
        }

        public void RedrawAll( Graphics graph, int y_dislocation )
        {
            Draw( graph, y_dislocation );
        }

        /// <summary>
        /// The background starts after the left edge image, and the shadow is drawn first at a
        /// ScreenManager.Size(2) offset so the name lands on top.
        /// </summary>
        public void Draw( Graphics graph, int y_dislocation )
        {
            //draw back
            graph.DrawImage( _back, (_location.X + _left.Width), _location.Y + y_dislocation );

            if ( SettingManager.TextShadow )
                graph.DrawString( l10n.GetString( _name ),
                    _NameFont,
                    _ShadowBrush,
                    location.X + _left.Width + ScreenManager.Size(2),
                    _location.Y + y_dislocation + _name_dy + ScreenManager.Size(2) );
            //draw name
            graph.DrawString( l10n.GetString( _name ),
                _NameFont,
                _NameBrush,
                location.X + _left.Width,
                _location.Y + y_dislocation + _name_dy );

            // The state image is aligned to the inside of the right edge and centered vertically.
            // For example, a row height of 40 with a 24 px image gives a top offset of 8.
            if ( _on_img != null || _off_img != null )
                //draw current value
                AlphaAPI.DrawImageTransparent( graph, ( _isChecked ? _on_img : _off_img ),
                    new Point(
                    location.X + location.Width - _right.Width - _on_img.Width, _location.Y + y_dislocation + ( _location.Height - _on_img.Height ) / 2
                    ),
                    _transpColor );

            // The edge images are drawn last, over the background. The left one is at x=0 and the
            // right one is at Width minus its own width, not offset by location.X.
            AlphaAPI.DrawImageTransparent( graph, _left, new Point( 0, _location.Y + y_dislocation ) );
            AlphaAPI.DrawImageTransparent( graph, _right, new Point( _location.Width - _right.Width, _location.Y + y_dislocation ) );
        }

        #endregion IScrollComponent interface implementation

        public bool isChanged
        {
            get { return _isChanged; }
        }

        /// <summary>
        /// Empty, because layout is fixed in Initialize.
        /// </summary>
        public bool Calculate()
        {
            return false;
        }

        public Image LeftSide
        {
            get { return _left; }
        }

        public Image RightSide
        {
            get { return _right; }
        }

        public ActionDelegate onChange
        {
            set { _onChange = value; }
        }

        /// <summary>
        /// The center bitmap is stretched to the width minus both edges, and the row height is
        /// taken from it. For example, a width of 240 with 10 px edges gives a 220 px center.
        /// _name_dy comes from the measured height of "Test": a height of 40 with a 16 px line
        /// gives 12.
        /// </summary>
        public void Initialize()
        {
            _NameFont = SkinManager.Parametrs[ControlsType.Names].Font;
            _NameBrush = SkinManager.Parametrs[ControlsType.Names].Brush;
            _ShadowBrush = SkinManager.Parametrs[ControlsType.Shadow].Brush;
            _transpColor = SkinManager.TransparentColor;

            _left = SkinManager.GetPicture( PictureType.ListButtonLeft );
            _right = SkinManager.GetPicture( PictureType.ListButtonRight );
            _back = SkinManager.GetPicture( PictureType.ListButtonCenter, _location.Width - _left.Width - _right.Width );
            _location.Height = _back.Height;
            _on_img = SkinManager.GetPicture( PictureType.CheckBoxOn );
            _off_img = SkinManager.GetPicture( PictureType.CheckBoxOff );

            SizeF size = System.Drawing.Graphics.FromImage( _back ).MeasureString( "Test",_NameFont );
            _name_dy = (_location.Height - (int)size.Height) / 2;
        }
    }
}
