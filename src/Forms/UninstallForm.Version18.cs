using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace TouchAlarm.Forms
{
    public partial class UninstallForm : DrivingCanvas
    {



        #region Events


        #endregion

#if VERSION_1_8
        #region Events
        private void CloseApplication(object sender)
		{
			Stop();
			Cursor.Current = Cursors.WaitCursor;
            string path = SystemManager.GetProgrammPath();

            // Both helper executables are resolved in the program's own folder.
            SystemManager.SetTimeToRun(DateTime.MinValue, Path.Combine(path, @"WakeUp.exe"));
            SystemManager.SetTimeToRun(DateTime.MinValue, Path.Combine(path, @"Synchronizer.exe"));
            SettingManager.Skin = "Default";
            SystemManager.VibrateOff();
            Loger.StopLog();
			Application.Exit();
		}

        /// <summary>
        /// Opens the vendor website through the system's default handler.
        /// </summary>
        private void GoToSite(object sender)
        {

            System.Diagnostics.Process.Start(@"http://www.vendor.example", String.Empty);
        }

        /// <summary>
        /// Only logs the chosen reason key and has no other effect.
        /// </summary>
        private void Uninst(object sender)
        {
            Loger.writeToLog("UNINST: " + selUninst.SelectName);
            
        }
        #endregion
        public override void LoadSettings()
        {
          
        }

        private void InitializeComponent()
        {
            //visual component
            head = new Header(
                Canvas.Parent);
            head.Name = "Uninstall";

            memoNotice = new ListMemo();
            memoNotice.Text = "memoUninstNotice";

			selUninst = new ListSelect();
            selUninst.Name = "UninsReason";
	        selUninst.List = new List<string>(new string[]{"notWork", "Slow", "manyMemory", "manyDiscSpace", "badUI", "notFunctional", "notLike"});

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

            menu = new ScrollingList(
                Canvas.Parent,
                ControlsType.FormMenu);
            menu.Add(memoNotice);
            menu.Add(selUninst);
            menu.Add(btnOther);
           
            AddControl(head);
            
            AddControl(_btnClose);
            AddControl(menu);
        }
#endif

        
    }
}
