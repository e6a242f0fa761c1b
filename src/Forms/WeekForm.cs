/*
 * Shows the repeat-days screen: a header, the shared close and back buttons, and a scrolling list
 * of eight check boxes, one for Always and one for each weekday. Each tick writes to
 * SettingManager, reloads every box from the settings, and then reschedules the alarm through
 * AlarmManager.SetWakeUpTime.
 */
namespace TouchAlarm.Forms
{
    public partial class WeekForm : DrivingCanvas
    {

        Header head;
        ListCheckBox chAlways;
        ListCheckBox chMonday;
        ListCheckBox chTuesday;
        ListCheckBox chWednesday;
        ListCheckBox chThursday;
        ListCheckBox chFriday;
        ListCheckBox chSaturday;
        ListCheckBox chSunday;
        ScrollingList menu;
        public WeekForm(System.Windows.Forms.PictureBox canvas)
            : base()
        {
            this.Canvas = canvas;
            InitializeComponent();
            chAlways.onChange = changeAlways;
            chMonday.onChange = changeDay;
            chTuesday.onChange = changeDay;
            chWednesday.onChange = changeDay;
            chThursday.onChange = changeDay;
            chFriday.onChange = changeDay;
            chSaturday.onChange = changeDay;
            chSunday.onChange = changeDay;

        }
        void changeAlways(object sender)
        {
            SettingManager.Always = chAlways.Checked;
            LoadSettings();
            AlarmManager.SetWakeUpTime();
        }
        void changeDay(object sender)
        {
            SettingManager.Monday = chMonday.Checked;
            SettingManager.Tuesday = chTuesday.Checked;
            SettingManager.Wednesday = chWednesday.Checked;
            SettingManager.Thursday = chThursday.Checked;
            SettingManager.Friday = chFriday.Checked;
            SettingManager.Saturday = chSaturday.Checked;
            SettingManager.Sunday = chSunday.Checked;
            LoadSettings();
            AlarmManager.SetWakeUpTime();
        }

        public override void LoadSettings()
        {
            chAlways.Checked = SettingManager.Always;
            chMonday.Checked = SettingManager.Monday;
            chTuesday.Checked = SettingManager.Tuesday;
            chWednesday.Checked = SettingManager.Wednesday;
            chThursday.Checked = SettingManager.Thursday;
            chFriday.Checked = SettingManager.Friday;
            chSaturday.Checked = SettingManager.Saturday;
            chSunday.Checked = SettingManager.Sunday;
        }

        void InitializeComponent()
        {
            head = new Header(Canvas.Parent);

            chAlways = new ListCheckBox();
            chMonday = new ListCheckBox();
            chTuesday = new ListCheckBox();
            chWednesday = new ListCheckBox();
            chThursday = new ListCheckBox();
            chFriday = new ListCheckBox();
            chSaturday = new ListCheckBox();
            chSunday = new ListCheckBox();

            head.Name = "Repeat";
            chAlways.Name = "Always";
            chMonday.Name = "Monday";
            chTuesday.Name = "Tuesday";
            chWednesday.Name = "Wednesday";
            chThursday.Name = "Thursday";
            chFriday.Name = "Friday";
            chSaturday.Name = "Saturday";
            chSunday.Name = "Sunday";

            menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
            menu.Add(chAlways);
            menu.Add(chMonday);
            menu.Add(chTuesday);
            menu.Add(chWednesday);
            menu.Add(chThursday);
            menu.Add(chFriday);
            menu.Add(chSaturday);
            menu.Add(chSunday);


            AddControl(head);
            AddControl(PublicControls.BtnClose);
            AddControl(PublicControls.BtnBack);
            AddControl(menu);

        }
    }

}
