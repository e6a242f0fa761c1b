/*
 * Builds screens by FormType, all drawing on the PictureBox stored by Init, so Init must be called
 * before CreateForm. Each branch builds the form and hides it before returning it, so the caller
 * decides when to show it.
 */
using System;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public class FormFactory
	{
		/// <summary>
		/// Shared by every form this factory creates.
		/// </summary>
		private static PictureBox _canvas;

		public static void Init(PictureBox canvas)
		{
			_canvas = canvas;
		}

		public static DrivingCanvas CreateForm(FormType type)
		{
			// An empty parameter means no text is passed to the registration form.
			return CreateForm(type, "");
		}

		public static DrivingCanvas CreateForm(FormType type, string parametr)
		{
			switch (type)
			{
				case FormType.MainForm: { MainForm form = new MainForm(_canvas); form.Hide(); return form; }
				case FormType.AlarmSettingsForm: { SettingsForm form = new SettingsForm(_canvas); form.Hide(); return form; }
				case FormType.RepeatForm: { WeekForm form = new WeekForm(_canvas); form.Hide(); return form; }
				case FormType.SoundListForm: { SoundListForm form = new SoundListForm(_canvas); form.Hide(); return form; }
				case FormType.ExplorerForm: { ExplorerForm form = new ExplorerForm(_canvas); form.Hide(); return form; }
				case FormType.AlarmsForm: { AlarmsForm form = new AlarmsForm(_canvas); form.Hide(); return form; }
				case FormType.AboutForm: { AboutForm form = new AboutForm(_canvas); form.Hide(); return form; }
				case FormType.RegistrationForm: 
				{ 
					RegistratoinForm form = new RegistratoinForm(_canvas); 
					form.Hide();
					// Only the registration form uses the parameter, and only when it is
					// non-empty.
					if (!String.IsNullOrEmpty(parametr))
						form.UpdateText(parametr);
					return form;
				}
				case FormType.ProgrammSettingsForm: { ProgrammSettingsForm form = new ProgrammSettingsForm(_canvas); form.Hide(); return form; }
				case FormType.LanguageForm: { LanguageForm form = new LanguageForm(_canvas); form.Hide(); return form; }
				case FormType.SkinForm: { SkinForm form = new SkinForm(_canvas); form.Hide(); return form; }
				case FormType.CountryForm: { CountryForm form = new CountryForm(_canvas); form.Hide(); return form; }
				case FormType.RestoreMailForm: { EmailRestoreForm form = new EmailRestoreForm(_canvas); form.Hide(); return form; }
				case FormType.RestoreForm: { RestoreForm form = new RestoreForm(_canvas); form.Hide(); return form; }
				// Returns the single shared waiting form instead of building a new one, so
				// repeated calls give the same instance.
				case FormType.WaitForm: { WaitingForm form = PublicControls.WaitForm; form.Hide(); return form; }
				case FormType.SendSMSForm: { SendSMSForm form = new SendSMSForm(_canvas); form.Hide(); return form; }
				case FormType.WakeUpForm: { WakeUpForm form = new WakeUpForm(_canvas); form.Hide(); return form; }
				case FormType.SnoozeForm: { SnoozeForm form = new SnoozeForm(_canvas); form.Hide(); return form; }
				case FormType.SnoozeSetting: { SnoozeSetting form = new SnoozeSetting(_canvas); form.Hide(); return form; }
				case FormType.UpdateForm: { UpdateForm form = new UpdateForm(_canvas); form.Hide(); return form; }
				case FormType.NagScreenForm: { NagScreenForm form = new NagScreenForm(_canvas); form.Hide(); return form; }
				// FormType values without a branch return null, so callers must check the result.
				default: return null;
			}
		}
	}
}
