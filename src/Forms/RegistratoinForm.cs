/*
 * Registration screen: a scrolling menu that leads to SMS registration through a country choice,
 * an online purchase page in the browser, license restore and mail restore. The handlers are wired
 * in the constructor after InitializeComponent has created the buttons. UpdateText lets other code
 * replace the memo text and re-lay out the list.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class RegistratoinForm : DrivingCanvas     
    {
        
        private Header head;
        private ListMemo memoReg;
        private ListButton btnReg;
        private ListButton btnRestore;
        private ListButton btnMailRestore;
        private ListButton btnPlimus;
        private ScrollingList menu;

        /// <summary>
        /// The canvas has to be set first, because InitializeComponent creates the header and menu
        /// on its parent.
        /// </summary>
        public RegistratoinForm(PictureBox canvas)
        {

            Canvas = canvas;
            InitializeComponent();
            btnReg.onClick = GoToCountry;
            btnPlimus.onClick = GoToPlimus;
            btnRestore.onClick = GoToRestore;
            btnMailRestore.onClick = GoToMailRestore;
        }

        /// <summary>
        /// The memo's height can change with new text, so the list is laid out again.
        /// </summary>
        public void UpdateText(string text)
        {
            memoReg.Text = text;
            menu.AlignControls();
        }
        void GoToPlimus(object sender)
        {
            // Opens the purchase page in the default browser, with a fixed contract and coupon in
            // the query string.
            Process.Start("https://www.plimus.com/jsp/buynow.jsp?contractId=CONTRACT_ID&couponCode=TAHALF", String.Empty);
            
        }
        void GoToRestore(object sender)
        {
            SlideController.SlideTo(FormType.RestoreForm, Direction.Right);
        }

        void GoToMailRestore(object sender)
        {
            SlideController.SlideTo(FormType.RestoreMailForm, Direction.Right);
        }


        void GoToCountry(object sender)
        {
            SlideController.SlideTo(FormType.CountryForm, Direction.Right);
        }

        void GoToBack(object sender)
        {
            SlideController.SlideBack();
        }

        /// <summary>
        /// Nothing to refresh here; the menu content is fixed when the form is built.
        /// </summary>
        public override void LoadSettings()
        {

        }
       
        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "Registration";

            memoReg = new ListMemo();
            memoReg.Text = "memoReg";
            memoReg.Image = SkinManager.GetPicture(PictureType.Clock);
            
            btnReg = new ListButton();
            btnReg.Name = "regBySms";
            btnRestore = new ListButton();
            btnRestore.Name = "btnRestore";            
            btnMailRestore = new ListButton();
            btnMailRestore.Name = "btnMailRestore";
            btnPlimus = new ListButton();
            btnPlimus.Name = "btnPlimus";
                        
            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
            menu.Add(memoReg);
            if (!SettingManager.SendSms || !LicensManager.SMSBlocked)
            {
                menu.Add(btnReg);
            }

            menu.Add(btnPlimus);
            menu.Add(btnRestore);
            menu.Add(btnMailRestore);
            
            AddControl(head);
            AddControl(menu);
            AddControl(PublicControls.BtnClose);
            AddControl(PublicControls.BtnBack);
        }
    }
}
