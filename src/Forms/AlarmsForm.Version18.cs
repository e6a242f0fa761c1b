using System.Text;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
#if VERSION_1_8
	public class AlarmsForm : DrivingCanvas
	{
		Header head;
		ScrollingList alarmList;
		ListButton btnAddAlarm;
		ListButton btnProgrammSetting;
		ListButton btnAbout;
		ScrollingList menu;

		private void InitializeComponent()
		{
			head = new Header(Canvas.Parent);
			head.Name = "alrSet";

			alarmList = new ScrollingList(Canvas.Parent, ControlsType.AlarmList);

			btnAddAlarm = new ListButton();
			btnAddAlarm.Name = "addAlarm";

			btnProgrammSetting = new ListButton();
			btnProgrammSetting.Name = "progSet";

			btnAbout = new ListButton();
			btnAbout.Name = "About";

			menu = new ScrollingList(Canvas.Parent, ControlsType.AlarmsFormMenu);
			menu.Add(btnAddAlarm);
			menu.Add(btnProgrammSetting);
			menu.Add(btnAbout);

			

			AddControl(head);
			AddControl(alarmList);
			AddControl(PublicControls.BtnClose);
			AddControl(PublicControls.BtnBack);
			AddControl(menu);

		}

		public AlarmsForm(PictureBox canvas)
		{
			Canvas = canvas;
			InitializeComponent();

			btnAddAlarm.onClick = new ActionDelegate(AddAlarm);
			btnProgrammSetting.onClick = new ActionDelegate(GoToProgrammSettings);
			btnAbout.onClick = new ActionDelegate(GoToAbout);
			
		}

		private void GoToAbout(object sender)
		{
			SlideController.SlideTo(FormType.AboutForm, Direction.Right);
		}

		private void GoToProgrammSettings(object sender)
		{
			SlideController.SlideTo(FormType.ProgrammSettingsForm, Direction.Right);
		}

		private void AddAlarm(object sender)
		{
			if (LicensManager.IsLock)
			{
				SlideController.SlideToRegForm();
				return;
			}
			SettingManager.AddAlarm();
			SlideController.SlideBack();
		}

		private void Back(object sender)
		{
			
			int i = alarmList.GetPosition((IScrollComponent)sender);
			SettingManager.CurrentAlarm = SettingManager.AlarmList[i];
			SlideController.SlideBack();
		}

		public override void LoadSettings()
#endif
	public partial class AlarmsForm : DrivingCanvas
	{



#if VERSION_1_8
			alarmList.Clear();

			alarmList.ClearDislocation();

			ListButton btn = new ListButton();
			btn.Name = "mainAlarm";
			btn.Icon = SettingManager.AlarmList[0].Enabled ? PictureType.InterfaceSwitcher : PictureType.InterfaceSwitcherOff;
			btn.Value = (SettingManager.AlarmList[0].Hour < 10 ? "0" : "") + SettingManager.AlarmList[0].Hour.ToString()
				+ ":" + (SettingManager.AlarmList[0].Minute < 10 ? "0" : "") + SettingManager.AlarmList[0].Minute.ToString();
			btn.onClick = new ActionDelegate(Back);
			alarmList.Add(btn);
			for (int i = 1; i < SettingManager.AlarmList.Count; i++)
			{
				btn = new ListButton();
#endif


#if VERSION_1_8
				btn.Name = l10n.GetString("Alarm") + " " + i.ToString();
				btn.Icon = SettingManager.AlarmList[i].Enabled ? PictureType.InterfaceSwitcher : PictureType.InterfaceSwitcherOff;
				btn.Value = (SettingManager.AlarmList[i].Hour < 10 ? "0" : "") + SettingManager.AlarmList[i].Hour.ToString()
					+ ":" + (SettingManager.AlarmList[i].Minute < 10 ? "0" : "") + SettingManager.AlarmList[i].Minute.ToString();
				btn.onClick = new ActionDelegate(Back);
				alarmList.Add(btn);
			}
		}
#endif



	}
}
