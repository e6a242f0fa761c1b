/*
 * A single-choice list drawn as stacked skin buttons, one row per string, with a marker on the
 * selected row. A press and release with no more than 20 scaled units of vertical movement counts
 * as a tap. The release position picks the row, sets SelectIndex, logs the choice and calls
 * onChange. List and width must be set before Initialize, which loads the skin pieces and sizes
 * the component to fit every row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

namespace TouchAlarm
{
    class ListSelect : IScrollComponent
    {
        #region Common
        Rectangle _location;
        Bitmap _back;
        Bitmap _on_img;
        Bitmap _left;
        Bitmap _right;

        /// <summary>
        /// Vertical gap between rows.
        /// </summary>
        int _spaces = ScreenManager.Size(8);
        /// <summary>
        /// Y of the press, used to tell a tap from a drag.
        /// </summary>
        int _old_y;
        /// <summary>
        /// Selected row; -1 means none.
        /// </summary>
        int _index;
        /// <summary>
        /// Row height, taken from the center skin piece.
        /// </summary>
        int _heigh;
        /// <summary>
        /// Offset that centers the text vertically within a row.
        /// </summary>
        int _name_dy;

        ActionDelegate _onChange;
        bool _isPushed;

        public ListSelect()
        {
            _isPushed = false;
            _location = new Rectangle();
        }

        #region IScrollComponent Members
        public Rectangle location
        {
            get { return _location; }
            set { _location = value; }
        }

        public void MouseDown(int x, int y, int y_dislocation)
        {
            _old_y = y;
            _isPushed = true;
        }

        /// <summary>
        /// Once the finger has moved far enough the press no longer counts as a tap, so scrolling
        /// the list does not change the choice.
        /// </summary>
        public void MouseMove(int x, int y, int y_dislocation)
        {
            if (Math.Abs((y - _old_y)) > ScreenManager.Size(20))
                _isPushed = false;
        }

        public void MouseUp(int x, int y, int y_dislocation)
        {
            try
            {
                if (_isPushed)
                {
                    if (SettingManager.ViboEffect)
                    {
                        SystemManager.Vibrate();
                    }
                    
                    // The row comes from the tap's position within the component: remove its top
                    // and the scroll offset, then divide by the row pitch. With height 40, gap 8,
                    // top 100, offset -30 and tap y 180: (180-100+30)/48 = 2, the third row. A tap
                    // in a gap counts for the row above.
                    SelectIndex = (y - _location.Y - y_dislocation) / (_heigh + _spaces);
                    Loger.writeToLog("List select: " + _name + " = " + SelectName);
                    if (_onChange != null)
                    {
                        _onChange(this);
                    }                    
                }

                _isPushed = false;
            }
            catch (Exception ex)
            {
                // An error while selecting stops the animation, logs the message and stack, closes
                // the log and exits the application.
                SlideController.StopAnimation();
                Loger.writeToLog(ex.Message);
                Loger.writeToLog(ex.StackTrace);
                Loger.StopLog();
                System.Windows.Forms.Application.Exit();                
            }
        }
        public void RedrawAll(Graphics graph, int y_dislocation)
        {
            Draw(graph, y_dislocation);
        }

        public void Draw(Graphics graph, int y_dislocation)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                // Each row is placed at its index times the row pitch; the center piece starts
                // right of the left cap.
                graph.DrawImage(_back, _location.X + _left.Width, _location.Y + y_dislocation + (_heigh + _spaces) * i);
                
                if (SettingManager.TextShadow)
                {
                    // Entries are passed through l10n.GetString before drawing.
                    graph.DrawString(l10n.GetString(_list[i]), _NameFont, _ShadowBrush, _location.X + _left.Width + ScreenManager.Size(2), _name_dy + ScreenManager.Size(2) + _location.Y + y_dislocation + (_heigh + _spaces) * i);
                }                
                graph.DrawString(l10n.GetString(_list[i]), _NameFont, _NameBrush, _location.X + _left.Width, _name_dy + _location.Y + y_dislocation + (_heigh + _spaces) * i);

                // The caps are drawn after the text, at x 0 and at the right end of the width.
                AlphaAPI.DrawImageTransparent(graph, _left, new Point(0, _location.Y + y_dislocation + (_heigh + _spaces) * i));
                AlphaAPI.DrawImageTransparent(graph, _right, new Point(_location.Width - _right.Width, _location.Y + y_dislocation + (_heigh + _spaces) * i));
            }
            
            if (_index > -1)
            {
                // The marker sits just left of the right cap, centered vertically in the selected
                // row.
                AlphaAPI.DrawImageTransparent(graph, _on_img, new Point(_location.Width - _right.Width - _on_img.Width, _location.Y + y_dislocation + (_heigh + _spaces) * _index + (_heigh - _on_img.Height) / 2));           
            }
        }

        /// <summary>
        /// Always false: the list has no animation, and repaints come from the owner's touch
        /// handling.
        /// </summary>
        public bool Calculate()
        {
            return false;
        }

        public Image LeftSide { get { return _left; } }
        public Image RightSide { get { return _right; } }

        public void Initialize()
        {
            _NameFont = SkinManager.Parametrs[ControlsType.Names].Font;
            _NameBrush = SkinManager.Parametrs[ControlsType.Names].Brush;
            _ShadowBrush = SkinManager.Parametrs[ControlsType.Shadow].Brush;

            _left = SkinManager.GetPicture(PictureType.ListButtonLeft);
            _right = SkinManager.GetPicture(PictureType.ListButtonRight);
            // The center piece is stretched across the width left between the two caps.
            _back = SkinManager.GetPicture(PictureType.ListButtonCenter, _location.Width - _left.Width - _right.Width);
            // Height is rows times pitch minus the trailing gap: 3 rows of 40 with gap 8 give
            // 3*48-8 = 136.
            _location.Height = (_back.Height + _spaces) * _list.Count - _spaces;
            _heigh = _back.Height;
            _on_img = SkinManager.GetPicture(PictureType.ListSelectOn);

            // Measuring a sample string gives the font's line height for centering.
            SizeF size = Graphics.FromImage(_back).MeasureString("Test", _NameFont);
            _name_dy = (_back.Height - (int)size.Height) / 2;
        }
        #endregion
        #endregion

        #region Define properties
        public string Name { set { _name = value; } }
        string _name;        
        Font _NameFont;
        Brush _NameBrush;
        Brush _ShadowBrush;

        /// <summary>
        /// Values at or past the end are clamped to the last row, so an empty list gives -1.
        /// </summary>
        public int SelectIndex
        { 
            get { return _index; }
            set 
            {
                _index = value;
                if (_index >= _list.Count)
                {
                    _index = _list.Count - 1;
                }                
            }
        }

        public ActionDelegate onChange { set { _onChange = value; } }

        /// <summary>
        /// Returns none when no row is selected.
        /// </summary>
        public string SelectName 
        {
            get 
            {
                if (_index >= 0)
                {
                    return _list[_index];
                }

                return "none";
            }
        }

        List<string> _list;
        /// <summary>
        /// The List object is stored, not copied, so later additions show up; assigning it clears
        /// the selection.
        /// </summary>
        public List<string> List
        {
            get
            {
                return _list;
            }
            set
            {
                _list = value;
                _index = -1;
            }
        }
        #endregion
    }
}
