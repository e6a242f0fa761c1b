/*
 * Start of WakeUp.exe, which AlarmManager.SetWakeUpTime schedules in the program folder: joins the
 * classes as Main does and opens the ringing alarm, or schedules the next one when none is due.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TouchAlarm.Forms;

namespace TouchAlarm
{
    static class WakeUpProgram
    {
        [MTAThread]
        static void Main()
        {
            Loger.StartLog();
            SettingManager.LoadSettings();
            LicensManager.Init();
            if (!AlarmManager.ItIsTimeForAlarm())
            {
                AlarmManager.SetWakeUpTime();
                Loger.StopLog();
                return;
            }
            Form form = new Form();
            PictureBox pictureBox = new PictureBox();
            pictureBox.Dock = DockStyle.Fill;
            form.ClientSize = new Size(240, 320);
            form.ControlBox = false;
            form.Controls.Add(pictureBox);
            form.StartPosition = FormStartPosition.Manual;
            form.Text = "Touch Alarm";
            form.WindowState = FormWindowState.Maximized;
            SkinManager.Init();
            l10n.Init();
            PublicControls.Init(pictureBox);
            FormFactory.Init(pictureBox);
            SettingManager.CurrentAlarm = AlarmManager.GetStartAlarm();
            AlarmManager.StartAlarm();
            SlideController.StartCanvas(FormType.WakeUpForm, pictureBox);
            Application.Run(form);
        }
    }
}
