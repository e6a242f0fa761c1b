using System.Threading;
using System.Windows.Forms;
using TouchAlarm.Forms;
using System.IO;
using System;

namespace TouchAlarm {

#if VERSION_1_8
    public class WMForm : Form {
        System.ComponentModel.IContainer components;
        PictureBox pictureBox;

        /// <summary>
        /// Retries every 10 seconds for as long as SendSmsIfRequire returns true. It runs on its
        /// own thread, so the constructor goes on without waiting.
        /// </summary>
        void StartSend() {
            while (LicensManager.SendSmsIfRequire() == true) {
                Thread.Sleep(10000);
            }
        }

        public WMForm() {
            InitializeComponent();
            Loger.StartLog();
            try {
                SettingManager.LoadSettings();

                LicensManager.Init();

                SkinManager.Init();

                l10n.Init();

                PublicControls.Init(pictureBox);

                FormFactory.Init(pictureBox);
#endif
    public partial class WMForm : Form {


#if VERSION_1_8
                // Compares only the day of the month. When it differs and internet use is allowed,
                // Synchronizer.exe in the program folder is set to run in 30 minutes.
                if (SettingManager.DateOfLastUpload != DateTime.Now.Day)
                    if (SettingManager.InternetConnection) {
                        SystemManager.SetTimeToRun(DateTime.Now.AddMinutes(30), Path.Combine(SystemManager.GetProgrammPath(), "Synchronizer.exe"));
                    }

                Thread thr = new Thread(StartSend);
                thr.Start();

                PublicControls.WaitForm.TargetForm = FormType.MainForm; 

                if (!string.IsNullOrEmpty(SettingManager.VersionOnSite))
                    if (TestVersion())// Нужно ли обновиться
                        if (SettingManager.DateOfUpdate != DateTime.Now.Day) {
                            SettingManager.DateOfUpdate = DateTime.Now.Day;
                            // MainForm is pushed under the update screen with Direction.Down, so
                            // Skip slides back up to the main screen. The return below still runs
                            // the finally block.
                            SlideController.AddCanvas(FormType.MainForm, Direction.Down);
                            SlideController.StartCanvas(FormType.UpdateForm, pictureBox);
                            return;                    
                        }

                if (!LicensManager.Registred)
                    if (LicensManager.TrialPeriodIsLeft())// Триальный период закончился
                        if (SettingManager.DateOfLastRegistrate != DateTime.Now.Day)
                        {
                            // The reminder is shown at most once a day and seven times in all, as
                            // the counter goes from 0 to 6.
                            if (SettingManager.CountOfNotify < 7)
                            {
                                SettingManager.CountOfNotify++;
                                SettingManager.DateOfLastRegistrate = DateTime.Now.Day;
                                SlideController.AddCanvas(FormType.MainForm, Direction.Down);
                                SlideController.StartCanvas(FormType.NagScreenForm, pictureBox);
                                return;
                            }
                        }

                SlideController.StartCanvas(FormType.MainForm, pictureBox);
            }
            catch (Exception e1) {
                // A startup failure is logged with its stack trace, and the program exits.
                SlideController.StopAnimation();
                Loger.writeToLog(e1.Message);
                Loger.writeToLog(e1.StackTrace);
                Loger.StopLog();
                Application.Exit();
            }
            finally {
                SoundManager.StopPlayFile();
                SystemManager.VibrateOff();

                AlarmManager.SetWakeUpTime();
            }
        }
#endif



#if VERSION_1_8
            try
            {
                string Version_Mobile = SettingManager.Version.Split(' ')[0];
                string Version_Site = SettingManager.VersionOnSite.Split(' ')[0];

                for (int i = 0; i < 4; i++)
                {
                    // Если на сайте версия больше, то обновляемся
                    if (int.Parse(Version_Site.Split('.')[i]) > int.Parse(Version_Mobile.Split('.')[i]))
                        return true;
                    // Если версия на устройстве больше, то делать ничего не нужно
                    if (int.Parse(Version_Site.Split('.')[i]) < int.Parse(Version_Mobile.Split('.')[i]))
                        return false;
                }
            }
            catch (Exception e1)
            {
                Loger.writeToLog("Version=" + SettingManager.Version);
                Loger.writeToLog("Version on site=" + SettingManager.VersionOnSite);
                Loger.writeToLog(e1.Message);
                Loger.writeToLog(e1.StackTrace);
            }
            return false;
        }


        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(240, 320);
            // 
            // WMForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "WMForm";
            this.Text = "Touch Alarm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
#endif

    }
}
