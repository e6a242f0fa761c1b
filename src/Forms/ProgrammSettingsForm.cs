/*
 * Shows the program settings as a scrolling list of checkboxes, navigation buttons and a
 * start-page selector. Every checkbox and the selector share one change handler, SaveState, which
 * writes all values into SettingManager, reschedules the Synchronizer.exe run, and then calls
 * LoadSettings to copy the stored values back into the controls. The three buttons only slide to
 * the language, skin and snooze forms. LoadSettings is also what keeps the language, skin and
 * snooze labels current after the user returns from those forms.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using TouchAlarm;

namespace TouchAlarm.Forms
{
    public partial class ProgrammSettingsForm : DrivingCanvas
    {
        private Header head;
        private ScrollingList menu;
        private ListCheckBox chRollSound;
        private ListCheckBox chRollShadow;
        private ListCheckBox chHeaderShadow;
        private ListCheckBox chTextShadow;
        private ListCheckBox chVibroEffect;
        private ListCheckBox chInternetConnection;
        private ListButton btnSnoozeTime;
        private ListButton btnLanguage;
        private ListButton btnSkin;
        private ListMemo memIntCon;
        /// <summary>
        /// Index 0 makes the alarms page the start page and index 1 the main alarm; SaveState and
        /// LoadSettings both rely on this order.
        /// </summary>
        private ListSelect selPage;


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

            btnSnoozeTime = new ListButton();
            btnSnoozeTime.Name = "SnoozeTime";

            memIntCon = new ListMemo();
            memIntCon.Text = "intConNotice";

            selPage = new ListSelect();
            selPage.Name = "MainPage";
            selPage.List = new List<string>(new string[] { "alarmsPageAsStart", "mainAlarmAsStart" });

            menu = new ScrollingList(base.Canvas.Parent, ControlsType.FormMenu);

            menu.Add(btnLanguage);
            menu.Add(btnSkin);
            menu.Add(chRollSound);
            menu.Add(chRollShadow);
            menu.Add(chHeaderShadow);
            menu.Add(chTextShadow);
            menu.Add(chVibroEffect);
            menu.Add(btnSnoozeTime);
            menu.Add(selPage);
            menu.Add(chInternetConnection);
            menu.Add(memIntCon);

            AddControl(head);
            AddControl(PublicControls.BtnClose);
            AddControl(PublicControls.BtnBack);
            AddControl(menu);
        }

        /// <summary>
        /// The canvas must be set before InitializeComponent, which creates the header and menu on
        /// its parent.
        /// </summary>
        public ProgrammSettingsForm(PictureBox canvas)
        {
            base.Canvas = canvas;
            this.InitializeComponent();

            //Обработчики
            chRollSound.onChange = new ActionDelegate(SaveState);
            chRollShadow.onChange = new ActionDelegate(SaveState);
            chHeaderShadow.onChange = new ActionDelegate(SaveState);
            chTextShadow.onChange = new ActionDelegate(SaveState);
            selPage.onChange = new ActionDelegate(SaveState);
            chInternetConnection.onChange = new ActionDelegate(SaveState);
            btnLanguage.onClick = new ActionDelegate(GoToLanguage);
            btnSkin.onClick = new ActionDelegate(GoToSkin);
            btnSnoozeTime.onClick = new ActionDelegate(GoToSnoozeSetting);
            chVibroEffect.onChange = new ActionDelegate(SaveState);

        }

        private void GoToSnoozeSetting(object sender)
        {
            SlideController.SlideTo(FormType.SnoozeSetting, Direction.Right);
        }
        private void GoToSkin(object sender)
        {
            SlideController.SlideTo(FormType.SkinForm, Direction.Right);
        }
        private void GoToLanguage(object sender)
        {
            SlideController.SlideTo(FormType.LanguageForm, Direction.Right);
        }

        /// <summary>
        /// Saves every control on any single change, so the handler does not need to know which
        /// control fired.
        /// </summary>
        private void SaveState(object sender)
        {
            //Сохраняем состояние в настройки
            SettingManager.RoolSound = chRollSound.Checked;
            SettingManager.RoolShadow = chRollShadow.Checked;
            SettingManager.HeaderShadow = chHeaderShadow.Checked;
            SettingManager.TextShadow = chTextShadow.Checked;
            SettingManager.ViboEffect = chVibroEffect.Checked;
            SettingManager.InternetConnection = chInternetConnection.Checked;
            // True only when the first entry, the alarms page, is selected.
            SettingManager.AlarmsStartPage = selPage.SelectIndex == 0;

            // DateOfLastUpload is compared with the day of the month: if the last upload was on
            // the 14th and today is the 15th, with internet allowed, the synchronizer is scheduled
            // 30 minutes from now.
            if (SettingManager.DateOfLastUpload != DateTime.Now.Day && SettingManager.InternetConnection)
            {
                DateTime dt = DateTime.Now;
                dt = dt.AddMinutes(30);
                SystemManager.SetTimeToRun(dt, System.IO.Path.Combine(SystemManager.GetProgrammPath(), "Synchronizer.exe"));
            }
            else if (SettingManager.InternetConnection) SystemManager.SetTimeToRun(DateTime.MaxValue,
                System.IO.Path.Combine(SystemManager.GetProgrammPath(), "Synchronizer.exe"));
            else SystemManager.SetTimeToRun(DateTime.Now.AddMinutes(30), System.IO.Path.Combine(SystemManager.GetProgrammPath(), "Synchronizer.exe"));


            // Reloading copies the stored values back, so the controls show exactly what
            // SettingManager now holds.
            LoadSettings();
        }
        public override void LoadSettings()
        {
            head.Name = head.Name;
            chRollSound.Checked = SettingManager.RoolSound;
            chRollShadow.Checked = SettingManager.RoolShadow;
            chHeaderShadow.Checked = SettingManager.HeaderShadow;
            chTextShadow.Checked = SettingManager.TextShadow;
            chVibroEffect.Checked = SettingManager.ViboEffect;
            chInternetConnection.Checked = SettingManager.InternetConnection;
            btnLanguage.Value = SettingManager.Language;
            btnSkin.Value = SettingManager.Skin;
            // Maps the stored flag to the selector's two entries, true to 0 and false to 1.
            selPage.SelectIndex = SettingManager.AlarmsStartPage ? 0 : 1;
            btnSnoozeTime.Value = GetTimeSnooze();
        }

        /// <summary>
        /// Turns the stored snooze minutes into localized text, hours first; a zero part is left
        /// out.
        /// </summary>
        private string GetTimeSnooze()
        {
            int time = SettingManager.SnoozeTime;
            // Splits the total minutes: 90 gives 1 hour and 30 minutes, 60 gives 1 hour and 0
            // minutes, and 45 gives 0 hours and 45 minutes.
            int minute = time % 60;
            int hour = time / 60;


            string snoozeTime = "";
            if (minute > 0)
            {
                snoozeTime = minute.ToString() + " " + l10n.GetString("minute");
            }
            if (hour > 0)
            {
                // With a zero minute part a trailing space is kept (60 gives "1 hour "), and with
                // 0 minutes in all the result is an empty string.
                snoozeTime = hour.ToString() + " " + l10n.GetString("hour") + " " + snoozeTime;
            }
            return snoozeTime;
        }
    }
}
