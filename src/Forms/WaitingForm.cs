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
