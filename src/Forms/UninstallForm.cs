/*
 * Uninstall survey screen. The constructor sets up the skin, shared controls, localization and log
 * itself, then builds a notice, a list of reasons and an other-reason button that opens the site.
 * Choosing a reason only writes it to the log.
 * The close handler passes DateTime.MinValue as the run time for two helper programs, resets the
 * skin setting to "Default" and exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace TouchAlarm.Forms 
{
    public partial class UninstallForm : DrivingCanvas 
    {

        private Header head;
        private Button _btnClose;
        private ListMemo memoNotice;
        private ListSelect selUninst;
        private ListButton btnOther;
        private ScrollingList menu;

        public UninstallForm(PictureBox canvas)
        {
            SkinManager.Init();
            PublicControls.Init(canvas);
            l10n.Init();
            Loger.StartLog();

            Canvas = canvas;

            InitializeComponent();

            selUninst.onChange = Uninst;
            btnOther.onClick = GoToSite;
            _btnClose.onClick = CloseApplication;

            Loger.writeToLog("UNINSTALL");
        }

        void CloseApplication(object sender)
        {
            Stop();
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            string appPath = SystemManager.GetProgrammPath();
            SystemManager.SetTimeToRun(DateTime.MinValue, Path.Combine(appPath, "WakeUp.exe"));
            SystemManager.SetTimeToRun(DateTime.MinValue, Path.Combine(appPath, "Synchronizer.exe"));
            SettingManager.Skin = "Default";
            SystemManager.VibrateOff();
            Loger.StopLog();
            System.Windows.Forms.Application.Exit();
        }

        void GoToSite(object sender)
        {
            Process.Start("http://www.product-site.example", String.Empty);
        }

        void Uninst(object sender)
        {
            Loger.writeToLog("UNINST: " + selUninst.SelectName);
        }

        public override void LoadSettings()
        {            
        }
        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "Uninstall";

            
            memoNotice = new ListMemo();
            memoNotice.Text = "memoUninstNotice";


            selUninst = new ListSelect();
            selUninst.Name = "UninsReason";
            selUninst.List = new List<string>(
                new[] { 
                    "notWork",  
                    "Slow",   
                    "manyMemory",   
                    "manyDiscSpace", 
                    "badUI",
                    "notFunctional",
                    "notLike"
                }
            );

            btnOther = new ListButton();
            btnOther.Name = "otherReason";

            _btnClose = new Button(Canvas.Parent, ControlsType.BtnClose);
            _btnClose.Name = "Close";
            _btnClose.Text = "btnDone";
            _btnClose.IsDisposible = false;
            _btnClose.Image = PictureType.CloseBtn;
            _btnClose.ImageDown = PictureType.CloseBtnPushed;
            _btnClose.Background = PictureType.Head;
            _btnClose.Hide();

            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
            menu.Add(memoNotice);
            menu.Add(selUninst);
            menu.Add(btnOther);

            AddControl(head);
            AddControl(_btnClose);
            AddControl(menu);
        }
    }
}
