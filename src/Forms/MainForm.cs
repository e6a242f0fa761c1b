/*
 * Main alarm screen, with hour (24 steps) and minute (60 steps) rolls and a menu holding an enable
 * checkbox, a settings row and a delete row for non-main alarms. When a roll stops it restarts a
 * one-minute timer. When that timer fires, the roll values are written to SettingManager and
 * AlarmManager recomputes the wake-up time. Every navigation or close handler first disables the
 * timer and saves the values at once, so a pending edit is never left to a later tick.
 * LoadSettings pulls the stored alarm back into the controls and rebuilds the menu.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Threading;

namespace TouchAlarm.Forms
{
    public partial class MainForm : DrivingCanvas
    {
        Header head;

        Roll rollHour;
        Roll rollMin;

        Button btnSetting;
        Button btnClose;

        ScrollingList menu;

        ListCheckBox chAlarmActivate;
        ListButton btnAlarmSettings;
        ListButton btnDelAlarm;

        Picture picRoolBack;

        Label lblMin, lblHour;

        System.Windows.Forms.Timer saveTimer = new System.Windows.Forms.Timer();

        public MainForm(PictureBox canvas)
        {
            Canvas = canvas;

            InitializeComponent();

            btnSetting.onClick = GoToSettings;
            btnClose.onClick = CloseApplication;
            btnAlarmSettings.onClick = GoToAlarmSettings;
            btnDelAlarm.onClick = DelAlarm;

            chAlarmActivate.onChange = Change;

            saveTimer.Interval = 60000;
            saveTimer.Enabled = false;
            saveTimer.Tick += new EventHandler(saveTimer_Tick);

            rollHour.OnStop = HourChange;
            rollMin.OnStop = MinChange;
        }

        void saveTimer_Tick(object sender, EventArgs e)
        {
            saveTimer.Enabled = false;
            SettingManager.Hour = rollHour.Value;
            SettingManager.Minute = rollMin.Value;
            AlarmManager.SetWakeUpTime();
        }

        void CloseApplication(object sender)
        {
            saveTimer.Enabled = false;
            SettingManager.Hour = rollHour.Value;
            SettingManager.Minute = rollMin.Value;

            SlideController.StopAnimation();
            AlarmManager.SetWakeUpTime();
            SoundManager.StopPlayFile();
            SystemManager.VibrateOff();

            Loger.StopLog();
            Application.Exit();
        }

        void DelAlarm(object sender)
        {
            saveTimer.Enabled = false;
            SettingManager.DelCurrentAlarm();
            SlideController.SlideTo(FormType.AlarmsForm, Direction.Up);

            AlarmManager.SetWakeUpTime();
        }

        void MinChange(object sender)
        {
            saveTimer.Enabled = false;
            saveTimer.Enabled = true;
        }
        void HourChange(object sender)
        {
            saveTimer.Enabled = false;
            saveTimer.Enabled = true;
        }

        void Change(object sender)
        {
            SettingManager.Enabled = chAlarmActivate.Checked;
            AlarmManager.SetWakeUpTime();
        }
     
        void GoToSettings(object sender)
        {
            saveTimer.Enabled = false;
            SettingManager.Hour = rollHour.Value;
            SettingManager.Minute = rollMin.Value;
            AlarmManager.SetWakeUpTime();
            SlideController.SlideTo(FormType.AlarmsForm, Direction.Up);
        }

        void GoToAlarmSettings(object sender)
        {
            saveTimer.Enabled = false;
            SettingManager.Hour = rollHour.Value;
            SettingManager.Minute = rollMin.Value;
            AlarmManager.SetWakeUpTime();
            SlideController.SlideTo(FormType.AlarmSettingsForm, Direction.Right);
        }
             

        public override void LoadSettings()
        {
            rollHour.Value = SettingManager.Hour;
            rollMin.Value = SettingManager.Minute;

            chAlarmActivate.Checked = SettingManager.Enabled;
            
            menu.Clear();

            menu.ClearDislocation();
            menu.Add(chAlarmActivate);
            menu.Add(btnAlarmSettings);


            if (!SettingManager.CurrentAlarm.IsMain)
               menu.Add(btnDelAlarm);

        }

        void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "Alarm";

            #region Init buttons
            btnSetting = new Button(Canvas.Parent, ControlsType.BtnSettings);
            btnSetting.Name = "Settings";
            btnSetting.Text = "btnSettings";
            btnSetting.Image = PictureType.SettingsBtn;
            btnSetting.ImageDown = PictureType.SettingsBtnPushed;
            btnSetting.Background = PictureType.Head;
            if (SettingManager.DownHeader)
                btnSetting.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            else
                btnSetting.BackgroundDislocation = new Point(0, 0);

            if (SkinManager.Parametrs.ContainsKey(ControlsType.PictRollBack))
            {
                picRoolBack = new Picture(Canvas.Parent);
                picRoolBack.ControlType = ControlsType.PictRollBack;
                picRoolBack.ImageType = PictureType.RollBack;
            }


            rollHour = new Roll(Canvas.Parent, ControlsType.HourRoll);
            rollHour.CountOfDivision = 24;
            rollHour.Name = "hour";
            rollHour.Value = 0;

            rollMin = new Roll(Canvas.Parent, ControlsType.MinuteRoll);
            rollMin.CountOfDivision = 60;
            rollMin.Name = "minute";
            rollMin.Value = 0;
            #endregion
            #region Init Menu
            chAlarmActivate = new ListCheckBox();
            chAlarmActivate.Name = "alarmEnabled";


            btnAlarmSettings = new ListButton();
            btnAlarmSettings.Name = "Parametrs";


            btnDelAlarm = new ListButton();
            btnDelAlarm.Name = "delAlarm";
            #endregion

            if (SkinManager.Parametrs.ContainsKey(ControlsType.MinuteLabel))
            {
                lblMin = new Label(Canvas.Parent, ControlsType.MinuteLabel);
                lblMin.MouseDown = rollMin.MouseDown;
                lblMin.MouseMove = rollMin.MouseMove;
                lblMin.MouseUp = rollMin.MouseUp;
                lblMin.Text = l10n.GetString("minute");

                if (SkinManager.Parametrs.ContainsKey(ControlsType.TimeLabelColor))
                {
                    lblMin.BackgroundColor = SkinManager.Parametrs[ControlsType.TimeLabelColor].Color;
                    lblMin.BackgroundImage = PictureType.None;
                }
                else if (SkinManager.Parametrs.ContainsKey(ControlsType.PictRollBack)
                    && SkinManager.Parametrs[ControlsType.PictRollBack].Location.Contains(SkinManager.Parametrs[ControlsType.MinuteLabel].Location))
                {
                    lblMin.BackgroundImage = PictureType.RollBack;
                    lblMin.BackControl = ControlsType.PictRollBack;
                }


                if (SkinManager.Parametrs[ControlsType.MinuteLabel].BoolParam)
                    lblMin.Image = PictureType.MinuteLabel;
            }

            if (SkinManager.Parametrs.ContainsKey(ControlsType.HourLabel))
            {
                lblHour = new Label(Canvas.Parent, ControlsType.HourLabel);
                lblHour.MouseDown = rollHour.MouseDown;
                lblHour.MouseMove = rollHour.MouseMove;
                lblHour.MouseUp = rollHour.MouseUp;
                lblHour.Text = l10n.GetString("hour");

                if (SkinManager.Parametrs.ContainsKey(ControlsType.TimeLabelColor))
                {
                    lblHour.BackgroundColor = SkinManager.Parametrs[ControlsType.TimeLabelColor].Color;
                    lblHour.BackgroundImage = PictureType.None;
                }
                else if (SkinManager.Parametrs.ContainsKey(ControlsType.PictRollBack)
                    && SkinManager.Parametrs[ControlsType.PictRollBack].Location.Contains(SkinManager.Parametrs[ControlsType.HourLabel].Location))
                {
                    lblHour.BackgroundImage = PictureType.RollBack;
                    lblHour.BackControl = ControlsType.PictRollBack;
                }

                if (SkinManager.Parametrs[ControlsType.HourLabel].BoolParam)
                    lblHour.Image = PictureType.HourLabel;
            }
            
            btnClose = new Button(Canvas.Parent, ControlsType.BtnClose);
            btnClose.Name = "Close";
            btnClose.Text = "btnDone";
            btnClose.IsDisposible = true;
            btnClose.Image = PictureType.CloseBtn;
            btnClose.ImageDown = PictureType.CloseBtnPushed;
            btnClose.Background = PictureType.Head;
            if (SettingManager.DownHeader)
                btnClose.BackgroundDislocation = new Point(0, ScreenManager.ScreenHeight - SkinManager.GetPicture(PictureType.Head).Height);
            else
                btnClose.BackgroundDislocation = new Point(0, 0);



            menu = new ScrollingList(Canvas.Parent, ControlsType.MainFormMenu);


            AddControl(head);
            AddControl(btnSetting);
            AddControl(btnClose);
            AddControl(menu);
            if (SkinManager.Parametrs.ContainsKey(ControlsType.PictRollBack))
                AddControl(picRoolBack);

            AddControl(rollHour);
            AddControl(rollMin);
            
            if (SkinManager.Parametrs.ContainsKey(ControlsType.MinuteLabel))
            AddControl(lblMin);
            if (SkinManager.Parametrs.ContainsKey(ControlsType.HourLabel))
            AddControl(lblHour);
        }
    }
}
