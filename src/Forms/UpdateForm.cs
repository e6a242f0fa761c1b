/*
 * Offers a newer version with two memo items and Download and Skip buttons. Download opens
 * SettingManager.LinkOnNewVersion with no arguments, stops the log and exits. Skip slides back to
 * the screen pushed below this one on SlideController's stack.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TouchAlarm.Forms
{
    public class UpdateForm : DrivingCanvas
    {
        private Header head;

        private ListMemo memoAbout;

        private ListMemo memoUpdate;

        private ListButton btnSite;
        private ListButton btnSkip;

        private ScrollingList menu;

        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "Update";

            memoAbout = new ListMemo();
            memoAbout.Text = "memoAbout";
            memoAbout.Image = SkinManager.GetPicture(PictureType.Clock);

            memoUpdate = new ListMemo();
            memoUpdate.Text = "memoUpdate";

            btnSite = new ListButton();
            btnSite.Name = "Download";

            btnSkip = new ListButton();
            btnSkip.Name = "Skip";


            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
            menu.Add(memoAbout);
            menu.Add(memoUpdate);
            menu.Add(btnSite);
            menu.Add(btnSkip);
            

            AddControl(head);
            AddControl(menu);
        }

        public UpdateForm(PictureBox canvas)
        {
            Canvas = canvas;
            InitializeComponent();
            btnSite.onClick = new ActionDelegate(GoToSite);
            btnSkip.onClick = new ActionDelegate(Skip);
        }

        void Skip(object sender)
        {
            SlideController.SlideBack();
        }

        void GoToSite(object sender)
        {
            System.Diagnostics.Process.Start(SettingManager.LinkOnNewVersion, "");
            Loger.StopLog();
            Application.Exit();
        }


        public override void LoadSettings()
        {
        }
    }
}
