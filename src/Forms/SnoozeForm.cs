/*
 * Shows one button for each fixed snooze length. A press adds that length to the current alarm's
 * snooze time, reschedules the wake-up, silences sound and vibration, and exits the program.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public partial class SnoozeForm : DrivingCanvas
	{
		private Header head;
		private ScrollingList menu;
		private Dictionary<ListButton, int> time = new Dictionary<ListButton, int>();
		int nearDif;
		Timer tim;
		public SnoozeForm(PictureBox canvas)
		{
			nearDif = SettingManager.CurrentAlarm.NearestDifrent;
			Canvas = canvas;
			InitializeComponent();
			AddTimeSnooze(5);
			AddTimeSnooze(10);
			AddTimeSnooze(30);
			AddTimeSnooze(60);
			AddTimeSnooze(120);
			tim = new Timer();
			tim.Interval = 5000;
			tim.Tick += tim_Tick;
			tim.Enabled = true;
		}

		void tim_Tick(Object sender, EventArgs e)
		{
			SystemManager.WakeUp();
			if (nearDif - SettingManager.CurrentAlarm.NearestDifrent > 60)
			{
				tim.Enabled = false;
				AlarmManager.SetSnooze(0);
				SlideController.SlideBack();
			}
		}

		private void AddTimeSnooze(int min)
		{
			int m = min % 60;
			int h = min / 60;

			string str = "";
			if(m > 0)
				str = m.ToString() + " " + l10n.GetString("minute");
			if (h > 0)
				str = h.ToString() + " " + l10n.GetString("hour") + " " + str;
			str = l10n.GetString("Snooze") + ": " + str;
			ListButton selement = new ListButton();

			selement.Name = str;
			selement.onClick = Snooze;
			menu.Add(selement);
			time.Add(selement, min);
		}

		private void Snooze(Object sender)
		{
			int cTime = time[(ListButton)sender];
			AlarmManager.SetSnooze(cTime);
			AlarmManager.SetWakeUpTime();
			SoundManager.StopPlayFile();
			SoundManager.RestoreVolume();
			SystemManager.VibrateOff();
			Loger.StopLog();
			Application.Exit();
		}
		public override void LoadSettings()
		{

		}

		private void InitializeComponent()
		{
			head = new Header(Canvas.Parent);
			head.Name = "Snooze";
			menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
			AddControl(head);
			AddControl(menu);
		}
	}
}
