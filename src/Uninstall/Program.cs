/*
 * Start of Uninstall.exe, run before the program is removed: opens UninstallForm on its own canvas,
 * which cancels the scheduled runs and exits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TouchAlarm.Forms;

namespace TouchAlarm
{
    static class UninstallProgram
    {
        [MTAThread]
        static void Main()
        {
            Form form = new Form();
            PictureBox pictureBox = new PictureBox();
            pictureBox.Dock = DockStyle.Fill;
            form.ClientSize = new Size(240, 320);
            form.ControlBox = false;
            form.Controls.Add(pictureBox);
            form.StartPosition = FormStartPosition.Manual;
            form.Text = "Touch Alarm";
            form.WindowState = FormWindowState.Maximized;
            SettingManager.LoadSettings();
            UninstallForm uninstall = new UninstallForm(pictureBox);
            uninstall.Initialize();
            uninstall.Show();
            uninstall.Start();
            Application.Run(form);
        }
    }
}
