/*
 * Builds the About screen as a scrolling menu with a header and the shared close and back buttons.
 * Its buttons either slide to other forms through SlideController or open the product site in a
 * browser. LoadSettings rebuilds the menu each time it runs, so the registration entry appears
 * only while no license is registered.
 */
using System.Windows.Forms;
using System.Diagnostics;
using TouchAlarm.Helpers;


namespace TouchAlarm.Forms
{
    public partial class AboutForm : DrivingCanvas
    {
        Header head;

        ListMemo memoAbout;
        
        ListButton btnMailRestore;

        ListButton btnReg;

        ListButton btnSite;
        
        ListButton btnNagScreen;

        ListMemo memoFMOD;

        ScrollingList menu;

    
        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "About";

            memoAbout = new ListMemo();
            memoAbout.Text = "memoAbout";
            memoAbout.Image = SkinManager.GetPicture(PictureType.Clock);

            btnSite = new ListButton();
            btnSite.Name = "www.wakeup-app.example";

            btnNagScreen = new ListButton();
            btnNagScreen.Name = "NagScreen";


            btnReg = new ListButton();
            btnReg.Name = "Registration";

            btnMailRestore = new ListButton();
            btnMailRestore.Name = "btnRestore";


            memoFMOD = new ListMemo();
            memoFMOD.Text = "memoFMOD";

            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);

            AddControl(head);
            AddControl(PublicControls.BtnClose);
            AddControl(PublicControls.BtnBack);
            
            AddControl(menu);
        }



        /// <summary>
        /// The canvas must be assigned before InitializeComponent, because the header and menu are
        /// created on the canvas's parent.
        /// </summary>
        public AboutForm(PictureBox canvas)
        {
            this.Canvas = canvas;

            InitializeComponent();

            btnSite.onClick = new ActionDelegate(GoToSite);
            btnReg.onClick = new ActionDelegate(Registrate);
            btnNagScreen.onClick = new ActionDelegate(GoToNag);
            btnMailRestore.onClick = new ActionDelegate(GoToMailRestore);
        }

        void GoToMailRestore(object sender)
        {
            SlideController.SlideTo(FormType.RestoreMailForm, Direction.Right);
        }

        void GoToNag(object sender)
        {
            SlideController.SlideTo(FormType.NagScreenForm, Direction.Down);
        }

        void Registrate(object sender)
        {
            SlideController.SlideTo(FormType.RegistrationForm, Direction.Down);
        }

        private void GoToSite(object sender)
        {
            // The button's Name is used as the host name, so renaming that button changes the
            // address that opens.
            Process.Start("http://" + btnSite.Name, string.Empty);
        }

        public override void LoadSettings()
        {
            // Clearing first lets repeated loads rebuild the list without adding duplicates.
            menu.Clear();
            menu.Add(memoAbout);
            menu.Add(btnSite);
            // Once a license is registered, the next load leaves the registration button out.
            if (!LicensManager.Registred)
                menu.Add(btnReg);
            menu.Add(memoFMOD);
        }
    }
}
