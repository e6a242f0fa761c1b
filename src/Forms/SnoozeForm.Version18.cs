using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class SnoozeForm : DrivingCanvas
    {


#if VERSION_1_8
            AddControl(head);
            AddControl(menu);
        }

        /// <summary>
        /// Maps each button to its length in minutes, so the shared handler can tell which one was
        /// pressed.
        /// </summary>
        private System.Collections.Generic.Dictionary<ListButton, int> time = new System.Collections.Generic.Dictionary<ListButton,int>();

        public SnoozeForm(PictureBox canvas)
        {
            Canvas = canvas;
            // The list must exist before AddTimeSnooze adds to it.
            InitializeComponent();

            AddTimeSnooze(5);
            AddTimeSnooze(10);
            AddTimeSnooze(30);
            AddTimeSnooze(60);
            AddTimeSnooze(120);
        }

        private void AddTimeSnooze(int min)
        {
            // Builds the label from hours and minutes, with the words taken from l10n. For
            // example, 5 gives "Snooze: 5 minute", and 120 gives h = 2, m = 0 and "Snooze: 2 hour
            // " with a trailing space.
            int m = min % 60;
            int h = min / 60;

            string Hour = "";

            if (m > 0)
            {
                Hour = m.ToString() + " " + l10n.GetString("minute");
            }
            if (h > 0)
            {
                Hour = h.ToString() + " " + l10n.GetString("hour") + " " + Hour;
            }

            Hour = l10n.GetString("Snooze") + ": " + Hour;

            ListButton li = new ListButton();
            li.Name = Hour;
            li.onClick = new ActionDelegate(Snooze);
            menu.Add(li);
            time.Add(li, min);
        }

        void Snooze(object sender)
        {
            int t = time[(ListButton)sender];      

            // Adding, not assigning, makes repeated snoozes accumulate.
            SettingManager.CurrentAlarm.SnoozeTime += t;
            AlarmManager.SetWakeUpTime();

            SoundManager.StopPlayFile();
            SoundManager.RestoreVolume();
            SystemManager.VibrateOff();
            Loger.StopLog();
            Application.Exit();
        }
#endif






    }
}
