using System;
using System.Windows.Forms;

using System.IO;

namespace TouchAlarm.Forms
{
	public partial class WakeUpForm : DrivingCanvas
	{



		private int vol = 100;



#if VERSION_1_8
			AddControl(_clock);
			AddControl(_slider);
			
			Timer tim = new Timer();
			tim.Interval = 5000;
			tim.Tick += new EventHandler(tim_Tick); 
			tim.Enabled = true;
		}

		private void tim_Tick(object sender, EventArgs e)
		{
			SystemManager.WakeUp();
			
			if (Canvas != null)
				((Form)Canvas.Parent).TopMost = true;
			
			if (SettingManager.CurrentAlarm != null)
			{
				Alarm alr = SettingManager.CurrentAlarm;
				AlarmManager.SelectCurentAlarm();
				
				if (alr != SettingManager.CurrentAlarm)
				{
					alr.SnoozeTime = 0;
					StartPlay();
				}
			}
		}

		private int vol = 100;

		public WakeUpForm(PictureBox canvas)
		{
			Canvas = canvas;


			this.Background = PictureType.ShadowBackground;

			this.Initialize();
			
			InitializeComponent();
			
			AlarmManager.SelectCurentAlarm();
			
			for (int i = 0; i < 10; i++)
			{
				if (File.Exists(SoundManager.GetSoundByName(SettingManager.Sound)))
					break;
				System.Threading.Thread.Sleep(1000);
			}
			
			_btnSnoozeMore.onClick = new ActionDelegate(Snooze);
			_btnSnooze.onClick = new ActionDelegate(QuickSnooze);
			_slider.onSlide = new ActionDelegate(Exit);

			SoundManager.SetMaxVolume();

			tim = new Timer();
			tim.Enabled = false;
			tim.Interval = 1000;
			tim.Tick += new EventHandler(timer_Tick);

			StartPlay();
		}

		private void Snooze(object sender)
		{
			AlarmManager.SetWakeUpTime();
			SoundManager.StopPlayFile();
			SystemManager.VibrateOff();
			SlideController.SlideTo(FormType.SnoozeForm, Direction.Right);
			snooze = true;
		}

		private void QuickSnooze(object sender)
		{
			SettingManager.CurrentAlarm.SnoozeTime += 5;
			AlarmManager.SetWakeUpTime();
			SoundManager.StopPlayFile();
			SoundManager.RestoreVolume();
			SystemManager.VibrateOff();
			Loger.StopLog();
			System.Windows.Forms.Application.Exit();
		}
#endif

		private bool snooze = false;
		
		private void StartPlay()
		{
			try
			{
				Loger.writeToLog("WAKE");

				if (snooze)
				{
					SlideController.SlideBack();
					snooze = false;
				}

				SoundManager.StopPlayFile();
				SystemManager.VibrateOff();
				
				if (tim!= null)
					tim.Enabled = false;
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
				
				if (SettingManager.Increase)
					vol = 2;
				else
					vol = 100;

				if (!SoundManager.PlayFile(SoundManager.GetSoundByName(SettingManager.Sound), true, 255 * vol / 100))
				{
					SettingManager.Sound = "Bell";
					SoundManager.PlayFile(SoundManager.GetSoundByName(SettingManager.Sound), true, 255 * vol / 100);
				}
				
				if (SettingManager.Increase)
					tim.Enabled = true;
				if (SettingManager.Vibro)
					SystemManager.VibrateOn(500);
			}
			catch (Exception ex)
			{
				SlideController.StopAnimation();
				Loger.writeToLog(ex.Message);
				Loger.writeToLog(ex.StackTrace);
				Loger.StopLog();
				System.Windows.Forms.Application.Exit();
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			vol += 2;
			FMODCEPlayer.FSOUND_SetVolumeAbsolute(0, 255 * vol / 100);
			if (vol == 100)
				tim.Enabled = false;
		}



	}
}
