/*
 * Shows either a busy cursor or a message with one button, chosen by the flag passed to Update.
 * UpdateControls re-applies that choice on every refresh until the button is pressed. Pressing the
 * button sets stop and slides to whatever form was last given to TargetForm, so callers should set
 * TargetForm before showing the message. LoadSettings clears stop, so the form toggles normally
 * again the next time it is shown.
 */
#region

using System;
using System.Drawing.Drawing2D;

#endregion

namespace TouchAlarm.Forms
{
    public class WaitingForm : DrivingCanvas
    {
        private Header head;
        private ListMemo memoWait;
        private ListButton btnDone;
        private ScrollingList menu;
        private WatingCursor waitCursor;
        private FormType _targetForm;
        private bool _wait;
        /// <summary>
        /// Set by GoToMain so UpdateControls stops switching the cursor and menu while the slide
        /// away runs; cleared in LoadSettings.
        /// </summary>
        private bool stop;

        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "Wait";
            
            memoWait = new ListMemo();
            
            btnDone = new ListButton();
            btnDone.Name = "";
            
            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
            menu.Add(memoWait);
            menu.Add(btnDone);

            waitCursor = new WatingCursor(Canvas.Parent);

            AddControl(head);
            AddControl(waitCursor);
            AddControl(menu);
        }

        public override bool IsDispsible()
        {
            return false;
        }

        public FormType TargetForm
        {
            set { _targetForm = value; }
        }

        public WaitingForm(System.Windows.Forms.PictureBox canvas)
        {
            Canvas = canvas;
            InitializeComponent();
            menu.Hide();
            btnDone.onClick = GoToMain;
        }

        /// <summary>
        /// Visibility is set at once, but text is replaced only when memo is non-empty. An empty
        /// memo keeps the previous text and button label. After a text change, the list is
        /// realigned and redrawn so the new row sizes take effect.
        /// </summary>
        public void Update(bool wait, string headName, string memo, string done)
        {
            _wait = wait;
            waitCursor.Visible = _wait;
            menu.Visible = !_wait;
            head.Name = headName;
            if (!String.IsNullOrEmpty(memo))
            {
                memoWait.Text = memo;
                btnDone.Name = done;
                menu.AlignControls();
                menu.RedrawAll();
            }
        }

        public override void UpdateControls()
        {
            base.UpdateControls();
            if (!stop)
            {
                if (_wait)
                {
                    waitCursor.Show();
                    menu.Hide();
                }
                else
                {
                    waitCursor.Hide();
                    menu.Show();
                }
            }
        }

        #region Events

        /// <summary>
        /// stop is raised before the slide starts, so refreshes during the animation leave the
        /// controls as they are.
        /// </summary>
        private void GoToMain(object sender)
        {
            stop = true;
            SlideController.SlideTo(_targetForm, Direction.Up);
            GC.Collect();
        }

        #endregion Events

        public override void LoadSettings()
        {
            stop = false;
        }
    }
}
