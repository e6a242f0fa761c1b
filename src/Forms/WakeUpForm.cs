using System;
using System.Windows.Forms;

using System.IO;

namespace TouchAlarm.Forms
{
	public partial class WakeUpForm : DrivingCanvas
	{



		private int vol = 100;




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
			FMODCEPlayer.FSOUND_SetVolumeAbsolute(0, (int)255 * vol / 100);
			if (vol == 100)
				tim.Enabled = false;
		}



	}
}
