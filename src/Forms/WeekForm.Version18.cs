using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class WeekForm : DrivingCanvas
    {
#if VERSION_1_8
        private Header head;
        private ListCheckBox chAlways;
        private ListCheckBox chMonday;
        private ListCheckBox chTuesday;
        private ListCheckBox chWednesday;
        private ListCheckBox chThursday;
        private ListCheckBox chFriday;
        private ListCheckBox chSaturday;
        private ListCheckBox chSunday;
        private ScrollingList menu;

        /// <summary>
        /// Canvas must already be set, because the header and the list attach to Canvas.Parent. The
        /// list shows the boxes in the order they are added.
        /// </summary>
        private void InitializeComponent()
        {
            head = new Header(Canvas.Parent);
            head.Name = "Repeat";

            chAlways = new ListCheckBox();
            chAlways.Name = "Always";
            chMonday = new ListCheckBox();
            chMonday.Name = "Monday";
            chTuesday = new ListCheckBox();
            chTuesday.Name = "Tuesday";
            chWednesday = new ListCheckBox();
            chWednesday.Name = "Wednesday";
            chThursday = new ListCheckBox();
            chThursday.Name = "Thursday";
            chFriday = new ListCheckBox();
            chFriday.Name = "Friday";
            chSaturday = new ListCheckBox();
            chSaturday.Name = "Saturday";
            chSunday = new ListCheckBox();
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

        public WeekForm(PictureBox canvas)
        {
            Canvas = canvas;
            InitializeComponent();

            // Handlers are attached after InitializeComponent, since the boxes exist only from
            // then on.
            chAlways.onChange = new ActionDelegate(changeAlways);
            chMonday.onChange = new ActionDelegate(changeDay);
            chTuesday.onChange = new ActionDelegate(changeDay);
            chWednesday.onChange = new ActionDelegate(changeDay);
            chThursday.onChange = new ActionDelegate(changeDay);
            chFriday.onChange = new ActionDelegate(changeDay);
            chSaturday.onChange = new ActionDelegate(changeDay);
            chSunday.onChange = new ActionDelegate(changeDay);
        }

        void changeAlways(object sender)
        {
            // Only the Always setting is written here; the reload below then shows the day boxes
            // as the settings hold them.
            SettingManager.Always = chAlways.Checked;
            LoadSettings();
            AlarmManager.SetWakeUpTime();
        }
#endif




 


    }
}
