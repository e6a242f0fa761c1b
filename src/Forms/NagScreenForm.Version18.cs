using System.Drawing;

namespace TouchAlarm.Forms
{
    public partial class NagScreenForm : DrivingCanvas
    {




        #region Events




        #endregion Events


#if VERSION_1_8
        private void InitializeComponent()
        {
            //visual Components
            head = new Header( 
                Canvas.Parent );
            head.Name = "Registration";

            memoAbout = new ListMemo();
            memoAbout.Text = "nagInfo";
            memoAbout.Image = SkinManager.GetPicture( PictureType.ClockMini );

            btnAlready = new ListButton();
            btnAlready.Name = "alreadyBuy";

            menu = new ScrollingList( Canvas.Parent, ControlsType.FormMenu );
            menu.Add( memoAbout );

            btnSkip = new Button( Canvas.Parent, ControlsType.BtnBack );
            btnSkip.Name = "Skip";
            btnSkip.Text = "btnBack";
            btnSkip.IsDisposible = true;
            btnSkip.Image = PictureType.BackBtn;
            btnSkip.ImageDown = PictureType.BackBtnPushed;
            btnSkip.Background = PictureType.Head;

            if ( SettingManager.DownHeader )
                btnSkip.BackgroundDislocation = new Point( 0, ScreenManager.ScreenHeight - SkinManager.GetPicture( PictureType.Head ).Height );
            else
                btnSkip.BackgroundDislocation = new Point( 0, 0 );

            botomMenu = new ScrollingList( Canvas.Parent, ControlsType.RestoreFormMenu );
            botomMenu.Add( btnAlready );

            btnPurchase = new Button( Canvas.Parent, ControlsType.BtnPurchase );
            btnPurchase.Name = "regBySms";
            btnPurchase.Text = "regBySms";
            btnPurchase.Image = PictureType.BtnPurchase;
            btnPurchase.ImageDown = PictureType.BtnPurchasePuched;
            btnPurchase.Background =PictureType.Background;

            AddControl( head );
            AddControl( btnSkip );
            AddControl( menu );
            AddControl( botomMenu );
            AddControl( btnPurchase );
#endif
    }
}
