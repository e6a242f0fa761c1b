using System;
using System.IO;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
	public partial class ProgrammSettingsForm : DrivingCanvas
	{
		#region Variables
#if VERSION_1_8
		Header head;
		ScrollingList menu;
		ListCheckBox chRollSound;
		ListCheckBox chRollShadow;
		ListCheckBox chHeaderShadow;
		ListCheckBox chTextShadow;
		ListCheckBox chVibroEffect;
		ListCheckBox chInternetConnection;
		ListButton btnLanguage;
		ListButton btnSkin;
		ListMemo memIntCon;
#endif
		#endregion

		#region Initialization
#if VERSION_1_8
		private void InitializeComponent()
		{
			head = new Header(Canvas.Parent);
			head.Name = "progSetHead";
			chRollSound = new ListCheckBox();
			chRollSound.Name = "rollSound";
			chRollSound.Checked = true;
			chRollShadow = new ListCheckBox();
			chRollShadow.Name = "rollShadow";
			chRollShadow.Checked = true;
			chVibroEffect = new ListCheckBox();
			chVibroEffect.Name = "vibroEffect";
			chVibroEffect.Checked = false;
			chInternetConnection = new ListCheckBox();
			chInternetConnection.Name = "chInternetConnection";
			chTextShadow = new ListCheckBox();
			chTextShadow.Name = "textShadow";
			chTextShadow.Checked = true;
			chHeaderShadow = new ListCheckBox();
			chHeaderShadow.Name = "headerShadow";
			chHeaderShadow.Checked = true;
			btnLanguage = new ListButton();
			btnLanguage.Name = "Language";
			btnLanguage.Value = SettingManager.Language;
			btnSkin = new ListButton();
			btnSkin.Name = "Skin";
			btnSkin.Value = SettingManager.Skin;
			memIntCon = new ListMemo();
			memIntCon.Text = "intConNotice";
	
			menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
			menu.Add(btnLanguage);
			menu.Add(btnSkin);
			menu.Add(chRollSound);
			menu.Add(chRollShadow);
			menu.Add(chHeaderShadow);
			menu.Add(chTextShadow);
			menu.Add(chVibroEffect);
			menu.Add(chInternetConnection);
			menu.Add(memIntCon);
			AddControl(head);
			AddControl(PublicControls.BtnClose);
			AddControl(PublicControls.BtnBack);
			AddControl(menu);
		}
		public ProgrammSettingsForm(PictureBox canvas)
		{
			Canvas = canvas;
			InitializeComponent();
			chRollSound.onChange = SaveState;
			chRollShadow.onChange = SaveState;
			chHeaderShadow.onChange = SaveState;
			chTextShadow.onChange = SaveState;
			chInternetConnection.onChange = SaveState;
			btnLanguage.onClick = GoToLanguage;
			btnSkin.onClick = GoToSkin;
			chVibroEffect.onChange = SaveState;
		}
		/// <summary>
		/// Переход к выбору темы.
		/// </summary>
		private void GoToSkin(object sender)
		{
			SlideController.SlideTo(FormType.SkinForm, Direction.Right);
		}
		/// <summary>
		/// Переход к выбору языка.
		/// </summary>
		private void GoToLanguage(object sender)
		{
			SlideController.SlideTo(FormType.LanguageForm, Direction.Right);
		}
		/// <summary>
		/// Сохрание параметров.
		/// </summary>
		private void SaveState(object sender)
		{
			SettingManager.RoolSound = chRollSound.Checked;
			SettingManager.RoolShadow = chRollShadow.Checked;
			SettingManager.HeaderShadow = chHeaderShadow.Checked;
			SettingManager.TextShadow = chTextShadow.Checked;
			SettingManager.ViboEffect = chVibroEffect.Checked;
			SettingManager.InternetConnection = chInternetConnection.Checked;
			if(SettingManager.DateOfLastUpload != DateTime.Now.Day &&
				SettingManager.InternetConnection)
					SystemManager.SetTimeToRun(DateTime.Now.AddMinutes(30), 
						Path.Combine(SystemManager.GetProgrammPath(), "Synchronizer.exe"));
			else
					SystemManager.SetTimeToRun(DateTime.MaxValue, 
						Path.Combine(SystemManager.GetProgrammPath(), "Synchronizer.exe"));
			LoadSettings();
		}
#endif
		#endregion

		#region Override
		#endregion
	}
}
