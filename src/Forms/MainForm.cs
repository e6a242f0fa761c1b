/*
 * Main alarm screen, with hour (24 steps) and minute (60 steps) rolls and a menu holding an enable
 * checkbox, a settings row and a delete row for non-main alarms. When a roll stops it restarts a
 * one-minute timer. When that timer fires, the roll values are written to SettingManager and
 * AlarmManager recomputes the wake-up time. Every navigation or close handler first disables the
 * timer and saves the values at once, so a pending edit is never left to a later tick.
 * LoadSettings pulls the stored alarm back into the controls and rebuilds the menu.
 */
#region

using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace TouchAlarm.Forms
{
    public class MainForm : DrivingCanvas
    {
        private Header head;
        private Roll rollHour;
        private Roll rollMin;

        private Button btnSetting;
        private Button btnClose;

        private ScrollingList menu;
        private ListCheckBox chAlarmActivate;
        private ListButton btnAlarmSettings;
        private ListButton btnDelAlarm;

        /// <summary>
        /// Exists only when the skin defines PictRollBack and stays null otherwise, so every use is
        /// guarded by the same key check.
        /// </summary>
        private Picture picRoolBack;

        /// <summary>
        /// Optional skin labels. When present, their mouse events are forwarded to the matching
        /// roll, so dragging a label turns that roll.
        /// </summary>
        Label lblMin;
        Label lblHour;

        /// <summary>
        /// Each optional control is created and added under the same SkinManager.Parametrs key
        /// test, so the creation and AddControl checks must stay paired.
        /// </summary>
        private void InitializeComponent()
        {
            //visual Components
            head = new Header(Canvas.Parent);
            head.Name = "Alarm";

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

            chAlarmActivate = new ListCheckBox();
            chAlarmActivate.Name = "alarmEnabled";

            btnAlarmSettings = new ListButton();
            btnAlarmSettings.Name = "Parametrs";

            btnDelAlarm = new ListButton();
            btnDelAlarm.Name = "delAlarm";

            if (SkinManager.Parametrs.ContainsKey(ControlsType.MinuteLabel))
            {
                lblMin = new Label(Canvas.Parent, ControlsType.MinuteLabel);
                lblMin.MouseDown = new MouseEventHandler(rollMin.MouseDown);
                lblMin.MouseMove = new MouseEventHandler(rollMin.MouseMove);
                lblMin.MouseUp = new MouseEventHandler(rollMin.MouseUp);

                lblMin.Text = l10n.GetString("minute");

                if (SkinManager.Parametrs.ContainsKey(ControlsType.TimeLabelColor))
                {
                    lblMin.BackgroundColor = SkinManager.Parametrs[ControlsType.TimeLabelColor].Color;
                    lblMin.BackgroundImage = PictureType.None;
                }
                else if (SkinManager.Parametrs.ContainsKey(ControlsType.PictRollBack) && SkinManager.Parametrs[ControlsType.PictRollBack].Location.Contains(SkinManager.Parametrs[ControlsType.MinuteLabel].Location))
                {
                    lblMin.BackgroundImage = PictureType.RollBack;
                    lblMin.BackControl = ControlsType.PictRollBack;
                }
                
                if (SkinManager.Parametrs[ControlsType.MinuteLabel].BoolParam)
                {
                    lblMin.Image = PictureType.MinuteLabel;
                }

            }

            if (SkinManager.Parametrs.ContainsKey(ControlsType.HourLabel))
            {
                lblHour = new Label(Canvas.Parent, ControlsType.HourLabel);
                lblHour.MouseDown = new MouseEventHandler(rollHour.MouseDown);
                lblHour.MouseMove = new MouseEventHandler(rollHour.MouseMove);
                lblHour.MouseUp = new MouseEventHandler(rollHour.MouseUp);

                lblHour.Text = l10n.GetString("hour");

                if (SkinManager.Parametrs.ContainsKey(ControlsType.TimeLabelColor))
                {
                    lblHour.BackgroundColor = SkinManager.Parametrs[ControlsType.TimeLabelColor].Color;
                    lblHour.BackgroundImage = PictureType.None;
                }
                else
                    if (SkinManager.Parametrs.ContainsKey(ControlsType.PictRollBack) && SkinManager.Parametrs[ControlsType.PictRollBack].Location.Contains(SkinManager.Parametrs[ControlsType.HourLabel].Location))
                    {
                        lblHour.BackgroundImage = PictureType.RollBack;
                        lblHour.BackControl = ControlsType.PictRollBack;
                    }

                if (SkinManager.Parametrs[ControlsType.HourLabel].BoolParam)
                {
                    lblHour.Image = PictureType.HourLabel;
                }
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
            {
                AddControl(picRoolBack);
            }
            AddControl(rollHour);
            AddControl(rollMin);

            if (SkinManager.Parametrs.ContainsKey(ControlsType.MinuteLabel))
            {
                AddControl(lblMin);
            }

            if (SkinManager.Parametrs.ContainsKey(ControlsType.HourLabel))
            {
                AddControl(lblHour);
            }
            
        }

        /// <summary>
        /// Delays saving roll changes by 60000 ms after the last roll stop.
        /// </summary>
        System.Windows.Forms.Timer saveTimer = new System.Windows.Forms.Timer();

        public MainForm( PictureBox canvas )
        {
            Canvas = canvas;

            InitializeComponent();
            LoadSettings();
            btnSetting.onClick = GoToSettings;
            btnClose.onClick = CloseApplication;
            btnAlarmSettings.onClick = GoToAlarmSettings;
            btnDelAlarm.onClick = DelAlarm;

            chAlarmActivate.onChange = Change;

            saveTimer.Interval = 60000;
            saveTimer.Enabled = false;
            saveTimer.Tick += new EventHandler( saveTimer_Tick );

            rollHour.OnStop = HourChange;
            rollMin.OnStop = MinChange;
        }

        /// <summary>
        /// The timer disables itself first, so it saves once per burst of roll changes.
        /// </summary>
        void saveTimer_Tick( object sender, EventArgs e )
        {
            saveTimer.Enabled = false;
            SettingManager.Hour = rollHour.Value;
            SettingManager.Minute = rollMin.Value;
            AlarmManager.SetWakeUpTime();
        }

        #region Events

        /// <summary>
        /// Saves the current roll values and reschedules before stopping animation, sound,
        /// vibration and logging, then exits.
        /// </summary>
        private void CloseApplication( object sender )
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

        /// <summary>
        /// Disabling the timer first stops a pending tick from writing roll values after the
        /// current alarm has been deleted.
        /// </summary>
        private void DelAlarm( object sender )
        {
            saveTimer.Enabled = false;
            SettingManager.DelCurrentAlarm();
            SlideController.SlideTo( FormType.AlarmsForm, Direction.Up );
            AlarmManager.SetWakeUpTime();
        }

        /// <summary>
        /// Turning the timer off and on restarts its countdown. For example, if the hour roll stops
        /// and the minute roll stops 30 s later, the save happens 60 s after the minute stop.
        /// </summary>
        private void MinChange( object sender )
        {
            saveTimer.Enabled = false;
            saveTimer.Enabled = true;
        }

        private void HourChange( object sender )
        {
            saveTimer.Enabled = false;
            saveTimer.Enabled = true;
        }

        /// <summary>
        /// Unlike the rolls, the enable switch is saved and rescheduled at once.
        /// </summary>
        private void Change( object sender )
        {
            SettingManager.Enabled = chAlarmActivate.Checked;
            AlarmManager.SetWakeUpTime();
        }

        private void GoToSettings( object sender )
        {
            saveTimer.Enabled = false;

            SettingManager.Hour = rollHour.Value;
            SettingManager.Minute = rollMin.Value;
            AlarmManager.SetWakeUpTime();
            SlideController.SlideTo( FormType.AlarmsForm, Direction.Up );
        }

        private void GoToAlarmSettings( object sender )
        {
            saveTimer.Enabled = false;
            SettingManager.Hour = rollHour.Value;
            SettingManager.Minute = rollMin.Value;
            AlarmManager.SetWakeUpTime();
            SlideController.SlideTo( FormType.AlarmSettingsForm, Direction.Right );
        }

        #endregion Events

        /// <summary>
        /// The menu is cleared before rows are added, so repeated loads do not duplicate rows. The
        /// delete row appears only for an alarm that is not the main one.
        /// </summary>
        public override void LoadSettings()
        {
            //set value
            rollHour.Value = SettingManager.Hour;
            rollMin.Value = SettingManager.Minute;
            chAlarmActivate.Checked = SettingManager.Enabled;
            menu.Clear();
            menu.ClearDislocation();
            menu.Add( chAlarmActivate );
            menu.Add( btnAlarmSettings );

            if ( !SettingManager.CurrentAlarm.IsMain )
                menu.Add( btnDelAlarm );
        }
    }
}
