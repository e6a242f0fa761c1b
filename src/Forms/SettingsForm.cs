/*
 * Shows the alarm settings screen as a scrolling list with a sound button, a repeat button and
 * three check boxes, drawn on the canvas passed in. The constructor builds the controls and then
 * wires their handlers. LoadSettings copies the values held by SettingManager into the controls.
 * Each handler writes a change back or moves to another form through SlideController. While
 * LicensManager.IsLock is set, every handler except the sound one opens the registration form
 * instead and leaves the setting as it was.
 */
using System;
using System.Text;
using System.Windows.Forms;
using TouchAlarm.Helpers;

namespace TouchAlarm.Forms
{
    public class SettingsForm : DrivingCanvas
    {
        Header head;

        ScrollingList menu;

        ListButton btnSound;

        ListButton btnRepeat;

        ListCheckBox chSnooze;
        ListCheckBox chVibro;
        ListCheckBox chIncrease;

        public SettingsForm(PictureBox canvas)
        {
            // Canvas has to be set first, since InitializeComponent reads Canvas.Parent to host
            // the header and the list.
            this.Canvas = canvas;

            InitializeComponent();

            // Handlers are attached only after InitializeComponent, because the controls do not
            // exist before it runs.
            btnSound.onClick = new ActionDelegate(GoToSoundSettings);
            btnRepeat.onClick = new ActionDelegate(GoToRepeat);
            chSnooze.onChange = new ActionDelegate(ChangeSnooze);
            chVibro.onChange = new ActionDelegate(ChangeVibro);
            chIncrease.onChange = new ActionDelegate(ChangeIncrease);
        }

        void ChangeVibro(object sender)
        {
            if (LicensManager.IsLock)
            {
                SlideController.SlideToRegForm();
                return;
            }
            SettingManager.Vibro = chVibro.Checked;
        }

        void ChangeIncrease(object sender)
        {
            if (LicensManager.IsLock)
            {
                SlideController.SlideToRegForm();
                return;
            }
            SettingManager.Increase = chIncrease.Checked;
        }

        void ChangeSnooze(object sender)
        {
            if (LicensManager.IsLock)
            {
                SlideController.SlideToRegForm();
                return;
            }
            SettingManager.Snooze = chSnooze.Checked;
        }

        void GoToRepeat(object sender)
        {
            if (LicensManager.IsLock)
            {
                SlideController.SlideToRegForm();
                return;
            }
            SlideController.SlideTo(FormType.RepeatForm, Direction.Right);
        }

        void GoToSoundSettings(object sender)
        {
            SlideController.SlideTo(FormType.SoundListForm, Direction.Right);
        }

        /// <summary>
        /// Builds one character per weekday, Monday to Sunday: the upper-cased first letter of the
        /// localized day name when that day is enabled, otherwise an underscore. The result is
        /// therefore seven characters, for example M___F__ with only Monday and Friday enabled and
        /// English names; each localized name must be non-empty for Substring to succeed.
        /// </summary>
        string GetPatamString()
        {
            string res = "";
            if (SettingManager.Monday) res += l10n.GetString("Monday").Substring(0, 1).ToUpper();
            else
                res += "_";

            if (SettingManager.Tuesday) res += l10n.GetString("Tuesday").Substring(0, 1).ToUpper();
            else
                res += "_";

            if (SettingManager.Wednesday) res += l10n.GetString("Wednesday").Substring(0, 1).ToUpper();
            else
                res += "_";

            if (SettingManager.Thursday) res += l10n.GetString("Thursday").Substring(0, 1).ToUpper();
            else
                res += "_";

            if (SettingManager.Friday) res += l10n.GetString("Friday").Substring(0, 1).ToUpper();
            else
                res += "_";

            if (SettingManager.Saturday) res += l10n.GetString("Saturday").Substring(0, 1).ToUpper();
            else
                res += "_";

            if (SettingManager.Sunday) res += l10n.GetString("Sunday").Substring(0, 1).ToUpper();
            else
                res += "_";

            return res;
        }

        public override void LoadSettings()
        {
            chVibro.Checked = SettingManager.Vibro;
            chSnooze.Checked = SettingManager.Snooze;
            chIncrease.Checked = SettingManager.Increase;
            // Only the file name of the stored sound path is shown, not its folder.
            btnSound.Value = System.IO.Path.GetFileName(SettingManager.Sound);
            // Always takes precedence, so the per-day flags are not shown while it is set.
            if (SettingManager.Always)
                btnRepeat.Value = "Always";
            else
                btnRepeat.Value = GetPatamString();
        }

        /// <summary>
        /// Creates every control before adding it to the menu, so the menu holds the same instances
        /// the constructor wires handlers to; the header and the list both attach to the parent of
        /// Canvas.
        /// </summary>
        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "Parametrs";

            btnSound = new ListButton();
            btnSound.Name = "Sound";
            btnSound.Value = "none";

            chVibro = new ListCheckBox();
            chVibro.Name = "Vibro";
            chVibro.Checked = false;

            chIncrease = new ListCheckBox();
            chIncrease.Name = "Increase";
            chIncrease.Checked = false;

            chSnooze = new ListCheckBox();
            chSnooze.Name = "Snooze";
            chSnooze.Checked = false;

            btnRepeat = new ListButton();
            btnRepeat.Name = "Repeat";

            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
            menu.Add(btnSound);
            menu.Add(btnRepeat);
            menu.Add(chSnooze);
            menu.Add(chVibro);
            menu.Add(chIncrease);

            AddControl(head);
            AddControl(PublicControls.BtnClose);
            AddControl(PublicControls.BtnBack);
            AddControl(menu);
        }
    }
}
