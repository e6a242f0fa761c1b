/*
 * Shows a localized, word-wrapped block of text inside a scrolling list, with an optional picture
 * at its top left that the text flows around. UpdateText looks up the text by its key, measures
 * each word and stores the words with their positions in _list. Draw then only paints those stored
 * words, with an optional shadow. Layout runs in Initialize and again whenever Text is set
 * afterwards, and the computed height becomes the component's own height. The memo ignores touch;
 * Calculate reports a change once after each new text so the owning list repaints.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

namespace TouchAlarm
{
    class ListMemo : IScrollComponent
    {
        #region Common
        /// <summary>
        /// Height is filled in by UpdateText; X, Y and width come from the owner.
        /// </summary>
        Rectangle _location;
        Bitmap _img;
        /// <summary>
        /// Horizontal shift for lines beside the picture: picture width plus an 8-unit gap.
        /// </summary>
        int _img_dx;
        /// <summary>
        /// Indent of the first word of each paragraph.
        /// </summary>
        int _first_dx;

        string _name;
        Font _Font;
        Brush _Brush;
        Brush _ShadowBrush;

        struct DrawingString
        {
            public string Text;
            public int X;
            public int Y;

            public DrawingString(string text, int x, int y)
            {
                this.Text = text;
                this.X = x;
                this.Y = y;
            }
        }
        /// <summary>
        /// Laid-out words, positioned relative to _location. It stays null until Initialize, which
        /// lets Text know whether layout can run yet.
        /// </summary>
        List<DrawingString> _list;        

        bool _isChange = true;

        public ListMemo()
        {
            _location = new Rectangle();
            _img_dx = 0;
            _first_dx = ScreenManager.Size(16);
        }

        /// <summary>
        /// Text is split on newlines into paragraphs and on spaces into words. The first word of a
        /// paragraph is placed without a width check. Any later word that would pass the width goes
        /// to a new line at x 0, or beside the picture while still above its bottom. With width
        /// 200, a 60-wide word at x 150 would end at 210, so it wraps.
        /// </summary>
        private void UpdateText()
        {
            string msg = l10n.GetString(_name);
            string[] messages = msg.Split('\n');
            // The 1x1 bitmap only supplies a Graphics for measuring.
            Bitmap img = new Bitmap(1, 1);
            Graphics graph = Graphics.FromImage(img);
            graph.Clear(SkinManager.TransparentColor);

            SizeF spaceSize = graph.MeasureString(" ", _Font);
            int spaceDx = (int)spaceSize.Width;
            int current_y = 0;

            foreach (string message in messages)
            {
                string[] words = message.Split(' ');
                // A paragraph start gets the indent, plus the picture shift while still above the
                // picture's bottom.
                int x = _first_dx;
                if (_img != null)
                    if (current_y < _img.Height)
                    {
                        x += _img_dx;
                    }

                bool isFirst = true;
                foreach (string word in words)
                {
                    SizeF size = graph.MeasureString(word, _Font);

                    //если первый, то рисуем - и точка
                    if (isFirst)
                    {
                        _list.Add(new DrawingString(word, x, current_y));
                        isFirst = false;
                    }
                    else
                    {
                        //иначе проверки и переразметки с переносом на новую строку                        
                        if (x + size.Width > _location.Width)
                        {
                            // A wrapped line advances by the word's height, while a paragraph end
                            // advances by the height of a space.
                            current_y += (int)size.Height;
                            x = 0;

                            if (_img != null)
                            {
                                if (current_y < _img.Height)
                                {
                                    x = _img_dx;
                                }
                            }
                        }
                        _list.Add(new DrawingString(word, x, current_y));
                    }
                    // Each word moves x on by its width plus one measured space.
                    x += (int)size.Width + spaceDx;
                }

                current_y += (int)spaceSize.Height;
            }
            // Height is at least the picture's height, so the next item never overlaps the
            // picture.
            if (_img != null)
            {
                if (current_y < _img.Height)
                {
                    current_y = _img.Height;
                }
            }

            _location.Height = current_y;
        }

        #endregion

        #region Define properties
        /// <summary>
        /// Setting the picture does not redo the layout; set it before Initialize or Text so the
        /// layout uses it.
        /// </summary>
        public Bitmap Image
        {
            set
            {
                _img = value;
                _img_dx = _img.Width + ScreenManager.Size(8);
            }
        }
        public string Text
        {
            set
            {
                _name = value;
                _isChange = true;
                // Before Initialize the list is null, and Initialize does the first layout.
                if (_list != null)
                {
                    _list.Clear();
                    UpdateText();
                }
            }
        }
        #endregion

        #region IScrollComponent Members
        public Rectangle location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// The memo has no touch behavior; ScrollingList still scrolls when it is dragged.
        /// </summary>
        public void MouseDown(int x, int y, int y_dislocation)
        {
        }

        public void MouseMove(int x, int y, int y_dislocation)
        {
        }

        public void MouseUp(int x, int y, int y_dislocation)
        {
        }

        public void RedrawAll(Graphics graph, int y_dislocation)
        {
            Draw(graph, y_dislocation);
        }

        public void Draw(Graphics graph, int y_dislocation)
        {
            if (_img != null)
            {
                AlphaAPI.DrawImageTransparent(graph, _img, new Point(_location.X, _location.Y + y_dislocation));
            }

            foreach (DrawingString str in _list)
            {
                if (SettingManager.TextShadow)
                {
                    // The shadow copy is offset 2 scaled units right and down and is drawn first,
                    // so the text covers it.
                    graph.DrawString(str.Text, _Font, _ShadowBrush, _location.X + str.X + ScreenManager.Size(2), str.Y + y_dislocation + _location.Y + ScreenManager.Size(2));
                }
                
                graph.DrawString(str.Text, _Font, _Brush, _location.X + str.X, str.Y + y_dislocation + _location.Y);
            }
        }

        /// <summary>
        /// Always false; changes are reported through Calculate.
        /// </summary>
        public bool isChanged
        {
            get { return false; }
        }

        /// <summary>
        /// Returns true once after creation or a new Text and false after that, so
        /// ScrollingList.Draw repaints just once.
        /// </summary>
        public bool Calculate()
        {
            if (_isChange)
            {
                _isChange = false;
                return true;
            }
            return false;
        }

        public Image LeftSide { get { return null; } }
        public Image RightSide { get { return null; } }

        /// <summary>
        /// The location width must be set first, as ScrollingList.Add does, because wrapping
        /// depends on it.
        /// </summary>
        public void Initialize()
        {
            _Font = SkinManager.Parametrs[ControlsType.MemoValues].Font;
            _Brush = SkinManager.Parametrs[ControlsType.MemoValues].Brush;
            _ShadowBrush = SkinManager.Parametrs[ControlsType.Shadow].Brush;

            _list = new List<DrawingString>();
            GC.Collect();

            UpdateText();
        }
        #endregion
    }
}
