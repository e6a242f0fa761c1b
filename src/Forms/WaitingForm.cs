/*
 * Shows either a busy cursor or a message with one button, chosen by the flag passed to Update.
 * UpdateControls re-applies that choice on every refresh until the button is pressed. Pressing the
 * button sets stop and slides to whatever form was last given to TargetForm, so callers should set
 * TargetForm before showing the message. LoadSettings clears stop, so the form toggles normally
 * again the next time it is shown.
 */
using System;
using System.Windows.Forms;
namespace TouchAlarm.Forms
{
    public partial class WaitingForm : DrivingCanvas
    {
        Header head;

        ListMemo memoWait;

        ListButton btnDone;

        ScrollingList menu;

        WatingCursor waitCursor;

        bool _wait;
        bool stop;
        public override bool IsDispsible()
        {
            return false;
        }
        public WaitingForm(PictureBox canvas)
        {
            this.Canvas = canvas;

            InitializeComponent();
            menu.Hide();
            
            btnDone.onClick = new ActionDelegate(GoToMain);
        }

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

            if (stop) return;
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


        void GoToMain(Object sender)
        {
            stop = true;
            SlideController.SlideBackToStart();
            System.GC.Collect();
        }

        public override void LoadSettings()
        {
            stop = false;
        }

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
    }
}
