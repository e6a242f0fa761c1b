/*
 * Sets up the main window: one full-screen PictureBox handed to the shared controls, the form
 * factory and SlideController. The constructor initializes logging, settings, licensing, skin,
 * localization, shared controls and the form factory, in that order. It may schedule a
 * synchronizer and starts a thread for licence SMS. It then opens the update screen, the
 * registration reminder or the main screen. Whichever path is taken, the finally block stops sound
 * and vibration and reschedules the next wake-up.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using TouchAlarm.Forms;
using Microsoft.Win32;
using System.IO;
using Microsoft.WindowsCE.Forms;
using System.Threading;


namespace TouchAlarm
{
    public partial class WMForm :Form
    {

        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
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
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "WMForm";
            this.Text = "Touch Alarm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }

        private void StartSend()
        {
            while (LicensManager.SendSmsIfRequire())
            {
                Thread.Sleep(1000 * 10);
            }
        }


        public WMForm()
        {
            InitializeComponent();
            Loger.StartLog();
            try
            {
                SettingManager.LoadSettings();
                LicensManager.Init();
                SkinManager.Init();
                l10n.Init();
                PublicControls.Init(this.pictureBox);
                FormFactory.Init(this.pictureBox);

                if (SettingManager.DateOfLastUpload != DateTime.Now.Day && SettingManager.InternetConnection)
                {
                    SystemManager.SetTimeToRun(DateTime.Now.AddMinutes(30), Path.Combine(SystemManager.GetProgrammPath(), "Synchronizer.exe"));
                }
                AlarmManager.GetStartAlarm();

                Thread th = new Thread(new ThreadStart(StartSend));
                th.Start();

           
                //Загрузка обновлений
                if (!string.IsNullOrEmpty(SettingManager.VersionOnSite) && TestVersion())
                {
                    if (SettingManager.DateOfUpdate != DateTime.Now.Day)
                    {
                        SettingManager.DateOfUpdate = DateTime.Now.Day;
                        SlideController.AddCanvas(FormType.MainForm, Direction.Down);
                        if (SettingManager.AlarmsStartPage)
                        {
                            SlideController.AddCanvas(FormType.AlarmsForm, Direction.Down);
                        }
                        SlideController.StartCanvas(FormType.UpdateForm, this.pictureBox);
                        return;
                    }
                }
                if (!LicensManager.Registred && LicensManager.TrialPeriodIsLeft())
                {
                    if (SettingManager.DateOfLastRegistrate != DateTime.Now.Day && SettingManager.CountOfNotify < 7)
                    {
                        SettingManager.CountOfNotify++;
                        SettingManager.DateOfLastRegistrate = DateTime.Now.Day;
                        SlideController.AddCanvas(FormType.MainForm, Direction.Down);
                        if (SettingManager.AlarmsStartPage)
                        {
                            SlideController.AddCanvas(FormType.AlarmsForm, Direction.Down);
                        }
                        SlideController.StartCanvas(FormType.NagScreenForm, this.pictureBox);
                        return;
                    }
                }
                if (SettingManager.AlarmsStartPage)
                {
                    SlideController.AddCanvas(FormType.MainForm, Direction.Down);
                    SlideController.StartCanvas(FormType.AlarmsForm, this.pictureBox);
                }
                else
                {
                    SlideController.StartCanvas(FormType.MainForm, this.pictureBox);
                }
                
                return;

            }
            catch (Exception e)
            {
                SlideController.StopAnimation();
                Loger.writeToLog(e.Message);
                Loger.writeToLog(e.StackTrace);
                Loger.StopLog();
                Application.Exit();
                return;
            }
            finally
            {
                SoundManager.StopPlayFile();
                SystemManager.VibrateOff();
                
                AlarmManager.SetWakeUpTime();
            }
        }

        private bool TestVersion()
        {
            if (SettingManager.Version == SettingManager.VersionOnSite)
            {
                return false;
            }
            try
            {
                string currVer = SettingManager.Version.Split(' ')[0];
                string newVer = SettingManager.VersionOnSite.Split(' ')[0];
                for (int i = 0; i < 4; i++)
                {
                    if (int.Parse(newVer.Split('.')[i]) > int.Parse(currVer.Split('.')[i]))
                    {
                        return true;
                    }
                    if (int.Parse(newVer.Split('.')[i]) < int.Parse(currVer.Split('.')[i]))
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Loger.writeToLog("Version=" + SettingManager.Version);
                Loger.writeToLog("Version on site=" + SettingManager.VersionOnSite);
                Loger.writeToLog(e.Message);
                Loger.writeToLog(e.StackTrace);
            }
            return false;
        }
    }
}
