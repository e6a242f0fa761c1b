/*
 * Declares one enumeration that names the application's forms as values.
 */
namespace TouchAlarm.Forms
{
	/// <summary>
	/// Values number from zero in declaration order, so MainForm is 0 and NagScreenForm is 20.
	/// </summary>
	public enum FormType{MainForm,AlarmSettingsForm,RepeatForm,SoundListForm,ExplorerForm,AlarmsForm,
		AboutForm,RegistrationForm,ProgrammSettingsForm,LanguageForm,SkinForm,CountryForm,RestoreForm,
		RestoreMailForm,WaitForm,SendSMSForm,WakeUpForm,SnoozeForm,SnoozeSetting,UpdateForm,NagScreenForm};
	
}
