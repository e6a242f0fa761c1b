/*
 * Purchase reminder screen with a message, an "already bought" row, a skip button and a purchase
 * button. Skip goes back to the previous form, purchase slides to the country form and "already
 * bought" slides to the restore form. The skip button's background offset follows the header
 * position setting.
 */
using System.Drawing;

namespace TouchAlarm.Forms 
{
    /// <summary>
    /// Nag screen
    /// </summary>
    public partial class NagScreenForm : DrivingCanvas
    {
        private Header head;
        private ListMemo memoAbout;
        private ListButton btnAlready;
        private Button btnSkip;
        private Button btnPurchase;
        private ScrollingList menu;
        private ScrollingList botomMenu;

        public NagScreenForm(System.Windows.Forms.PictureBox canvas)
        {

            Canvas = canvas;
            InitializeComponent();
            btnSkip.onClick = GoBack;
            btnPurchase.onClick = GoToCountry;
            btnAlready.onClick = GoToRestore;
        }


        void GoToRestore(object sender)
        {
            SlideController.SlideTo(FormType.RestoreForm, Direction.Right);
        }

        void GoToCountry(object sender)
        {
            SlideController.SlideTo(FormType.CountryForm, Direction.Right);
        }

        void GoBack(object sender)
        {
            SlideController.SlideBack();
        }

        public override void LoadSettings()
        {

        }

        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "Registration";

            memoAbout = new ListMemo();
            memoAbout.Text = "nagInfo";
            memoAbout.Image = SkinManager.GetPicture(PictureType.ClockMini);

            btnAlready = new ListButton();
            btnAlready.Name = "alreadyBuy";


            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
            menu.Add(memoAbout);

            btnSkip = new Button(Canvas.Parent, ControlsType.BtnBack);
            btnSkip.Name = "Skip";
            btnSkip.Text = "btnBack";
            btnSkip.IsDisposible = true;
            btnSkip.Image = PictureType.BackBtn;
            btnSkip.ImageDown = PictureType.BackBtnPushed;
            btnSkip.Background = PictureType.Head;
            if (SettingManager.DownHeader)
            {
                btnSkip.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            }
            else
            {
                btnSkip.BackgroundDislocation = new Point(0, 0);
            }
            

            botomMenu = new ScrollingList(Canvas.Parent, ControlsType.RestoreFormMenu);           
            botomMenu.Add(btnAlready);
            
            btnPurchase = new Button(Canvas.Parent, ControlsType.BtnPurchase);
            btnPurchase.Name = "regBySms";
            btnPurchase.Text = "regBySms";
            btnPurchase.Image = PictureType.BtnPurchase;
            btnPurchase.ImageDown = PictureType.BtnPurchasePuched;
            btnPurchase.Background = PictureType.Background;


            
            AddControl(head);
            AddControl(btnSkip);
            AddControl(menu);
            AddControl(botomMenu);
            AddControl(btnPurchase);
        }
    }
}
