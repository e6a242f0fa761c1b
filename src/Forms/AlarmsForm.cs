/*
 * Shows the alarm list next to a menu for adding an alarm, program settings and about. The
 * constructor builds the controls through InitializeComponent and wires the menu handlers.
 * LoadSettings rebuilds one row for each entry of SettingManager.AlarmList, and tapping a row
 * makes that alarm current and slides back.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class AlarmsForm : DrivingCanvas
    {
        Header head;

        ScrollingList alarmList;

        ListButton btnAddAlarm;
        ListButton btnProgrammSetting;
        ListButton btnAbout;

        ScrollingList menu;

        /// <summary>
        /// Canvas must be set first, since InitializeComponent creates every control on
        /// Canvas.Parent.
        /// </summary>
        public AlarmsForm(PictureBox canvas)
        {
            Canvas = canvas;

            InitializeComponent();
            btnAddAlarm.onClick = AddAlarm;
            btnProgrammSetting.onClick = GoToProgrammSettings;
            btnAbout.onClick = GoToAbout;
        }

        void GoToAbout(object sender)
        {
            SlideController.SlideTo(FormType.AboutForm, Direction.Right);
        }

        void GoToProgrammSettings(object sender)
        {
            SlideController.SlideTo(FormType.ProgrammSettingsForm, Direction.Right);
        }

        /// <summary>
        /// While the license is locked, no alarm is added and the registration form opens instead.
        /// </summary>
        void AddAlarm(object sender)
        {
            if (LicensManager.IsLock)
            {
                SlideController.SlideToRegForm();
                return;
            }

            SettingManager.AddAlarm();
            SlideController.SlideBack();
        }

        /// <summary>
        /// Row positions match AlarmList indexes because LoadSettings adds rows in list order,
        /// starting with entry 0.
        /// </summary>
        void Back(object sender) 
        {
            int itemIndex = alarmList.GetPosition((IScrollComponent)sender);
            SettingManager.CurrentAlarm = SettingManager.AlarmList[itemIndex];
            SlideController.SlideBack();
        }

        /// <summary>
        /// Old rows are cleared before new ones are added, so repeated calls never duplicate them.
        /// AlarmList must hold at least one entry, which becomes the main alarm row.
        /// </summary>
        public override void LoadSettings()
        {
            alarmList.Clear();
            alarmList.ClearDislocation();
            
            ListButton mainAlarm = new ListButton();
            mainAlarm.Name = "mainAlarm";
            mainAlarm.Icon = SettingManager.AlarmList[0].Enabled ? PictureType.ActiveAlarm : PictureType.PassiveAlarm;
            // Hours and minutes are zero-padded by hand, so hour 7, minute 5 gives 07:05.
            mainAlarm.Value = (SettingManager.AlarmList[0].Hour < 10 ? "0" : "") + SettingManager.AlarmList[0].Hour.ToString()
                + ":" + (SettingManager.AlarmList[0].Minute < 10 ? "0" : "") + SettingManager.AlarmList[0].Minute.ToString();
            
            mainAlarm.onClick = Back;


            alarmList.Add(mainAlarm);

            for (int i = 1; i < SettingManager.AlarmList.Count; i++)
            {
                ListButton alarm = new ListButton();
                alarm.Name = l10n.GetString("Alarm") + " " + i.ToString();
                alarm.Icon = SettingManager.AlarmList[i].Enabled ? PictureType.ActiveAlarm : PictureType.PassiveAlarm;
                alarm.Value = (SettingManager.AlarmList[i].Hour < 10 ? "0" : "") + SettingManager.AlarmList[i].Hour.ToString()
                    + ":" + (SettingManager.AlarmList[i].Minute < 10 ? "0" : "") + SettingManager.AlarmList[i].Minute.ToString();
                alarm.onClick = Back;

                alarmList.Add(alarm);
            }         
        }

        void InitializeComponent()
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

            if (!SettingManager.AlarmsStartPage)
                AddControl(PublicControls.BtnBack);


            AddControl(menu);
        }
    }
}
