#region

using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace TouchAlarm.Forms
{
    public partial class MainForm : DrivingCanvas
    {








#if VERSION_1_8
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
#endif

        #region Events








        #endregion Events

#if VERSION_1_8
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
#endif
    }
}
