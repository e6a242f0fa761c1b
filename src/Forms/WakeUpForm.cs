/*
 * Runs the ringing screen, with snooze buttons, a clock and a slide-to-stop slider. A 2-second
 * timer keeps the device awake and the window topmost, auto-snoozes an alarm whose NearestDifrent
 * drops below -120, and restarts ringing when AlarmManager.UpdateAlarm returns true. Each way out
 * stops the alarm and calls SetWakeUpTime before exiting.
 */
using System;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public partial class WakeUpForm : DrivingCanvas
	{
		private Clock _clock;
		private Slider _slider;
		private Button _btnSnooze;
		private Button _btnSnoozeMore;
		private Timer tim;
		public WakeUpForm(PictureBox canvas)
		{

			Canvas = canvas;
			Background = PictureType.ShadowBackground;
			Initialize();
			InitializeComponent();
			_btnSnoozeMore.onClick = Snooze;
			_btnSnooze.onClick = QuickSnooze;
			_slider.onSlide = Exit;
			tim = new Timer();
			tim.Interval = 2000;
			tim.Tick += tim_Tick;
			tim.Enabled = true;
		}

		void tim_Tick(Object sender, EventArgs e)
		{
			SystemManager.WakeUp();
			if(Canvas != null)
				((Form)Canvas.Parent).TopMost = true;
			// Auto-snooze uses a fixed 5 rather than SettingManager.SnoozeTime.
			if (SettingManager.CurrentAlarm != null && SettingManager.CurrentAlarm.NearestDifrent < -120)
			{
				AlarmManager.StopAlarm();
				AlarmManager.SetSnooze(5);
				AlarmManager.SetWakeUpTime();
				Loger.writeToLog("Auto Snooze");
				Loger.StopLog();
				Application.Exit();
			}
			if (AlarmManager.UpdateAlarm())
			{
				// If the update leaves no current alarm, ringing ends. Otherwise the alarm
				// restarts after LoadSettings refreshes the snooze buttons.
				if (SettingManager.CurrentAlarm == null)
				{
					Exit(null);
					return;
				}
				AlarmManager.StopAlarm();
				LoadSettings();
				AlarmManager.StartAlarm();
			}
		}

		/// <summary>
		/// Unlike QuickSnooze, this keeps the app running and opens SnoozeForm so the delay can be
		/// chosen.
		/// </summary>
		private void Snooze(Object sender)
		{
			AlarmManager.StopAlarm();
			AlarmManager.SetWakeUpTime();
			SlideController.SlideTo(FormType.SnoozeForm, Direction.Right);
		}

		private void QuickSnooze(Object sender)
		{
			AlarmManager.StopAlarm();
			AlarmManager.SetSnooze(SettingManager.SnoozeTime);
			AlarmManager.SetWakeUpTime();
			Loger.StopLog();
			Application.Exit();
		}

		private void Exit(Object sender)
		{
			Stop();
			AlarmManager.StopAlarm();
			// Only Exit sets Stoped on the current alarm, so CurrentAlarm must be non-null here.
			SettingManager.CurrentAlarm.Stoped = true;
			AlarmManager.SetWakeUpTime();
			Loger.StopLog();
			Application.Exit();
		}
		public override void LoadSettings()
		{
			try
			{
				// Both Visible and Show/Hide are set on each button. On any failure, such as a
				// null CurrentAlarm, the error is logged and the app quits.
				if (SettingManager.CurrentAlarm.HaveSnooze)
				{
					_btnSnooze.Visible = true;
					_btnSnoozeMore.Visible = true;
					_btnSnooze.Show();
					_btnSnoozeMore.Show();
				}
				else
				{
					_btnSnooze.Visible = false;
					_btnSnoozeMore.Visible = false;
					_btnSnooze.Hide();
					_btnSnoozeMore.Hide();
				}
			}
			catch (System.Exception e)
			{
				SlideController.StopAnimation();
				Loger.writeToLog(e.Message);
				Loger.writeToLog(e.StackTrace);
				Loger.StopLog();
				Application.Exit();
			}
		}

		public override void Dispose()
		{
			tim.Enabled = false;
			base.Dispose();
		}

		private void InitializeComponent()
		{
			_clock = new Clock(Canvas.Parent);
			_clock.Initialize();
			_slider = new Slider(Canvas.Parent);
			_slider.Text = "slideToStop";
			_slider.Initialize();
			_btnSnooze = new Button(Canvas.Parent, ControlsType.BtnSnooze);
			_btnSnooze.Name = "Snooze";
			_btnSnooze.Text = "Snooze";
			_btnSnooze.Image = PictureType.BtnSnooze;
			_btnSnooze.ImageDown = PictureType.BtnSnoozePuched;
			_btnSnooze.Background = PictureType.ShadowBackground;
			_btnSnooze.Hide();
			_btnSnoozeMore = new Button(Canvas.Parent, ControlsType.BtnMoreSnooze);
			_btnSnoozeMore.Name = "SnoozeMore";
			_btnSnoozeMore.Image = PictureType.BtnMoreSnooze;
			_btnSnoozeMore.ImageDown = PictureType.BtnMoreSnoozePuched;
			_btnSnoozeMore.Background = PictureType.ShadowBackground;
			_btnSnoozeMore.Hide();

			AddControl(_btnSnooze);
			AddControl(_btnSnoozeMore);
			AddControl(_clock);
			AddControl(_slider);
		}
	}
}
