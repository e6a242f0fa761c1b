/*
 * Builds the snooze-length settings screen. A fixed set of minute values and their display labels
 * are kept in two parallel lists. A ListSelect shows the labels inside a scrolling menu, and
 * choosing one writes the matching minute value back to SettingManager.SnoozeTime. The header, the
 * shared close and back buttons and the menu are registered before the list is filled.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;

namespace TouchAlarm.Forms
{
    public class SnoozeSetting : DrivingCanvas
    {
        List<int> _list = new List<int>();
        List<string> _textsList = new List<string>();
        private ListSelect listOfSnooze;
        private ScrollingList menu;
        private Header head;

        public SnoozeSetting(PictureBox canvas)
        {
            _list.Clear();
            _textsList.Clear();
            this.Canvas = canvas;
            InitializeComponent();
            this.AddTimeSnooze(5);
            this.AddTimeSnooze(10);
            this.AddTimeSnooze(15);
            this.AddTimeSnooze(30);
            this.AddTimeSnooze(45);
            this.AddTimeSnooze(60);
            this.AddTimeSnooze(120);            
            
            listOfSnooze = new ListSelect();
            listOfSnooze.List = _textsList;
            // Preselects the entry equal to the stored snooze time; if none matches, SelectIndex
            // keeps ListSelect's default.
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i] == SettingManager.SnoozeTime)
                {
                    listOfSnooze.SelectIndex = i;
                }
            }
            menu.Add(listOfSnooze);
            listOfSnooze.onChange = changeSnooze;
        }

        private void changeSnooze(object sender)
        {
            // Relies on _list and the displayed labels sharing indexes, since AddTimeSnooze
            // appends to both together.
            SettingManager.SnoozeTime = _list[listOfSnooze.SelectIndex];            
        }

        private void AddTimeSnooze(int min)
        {
            _list.Add(min);

            // Splits into whole hours and leftover minutes: 45 gives "45 minute", 120 gives "2
            // hour " with a trailing space, and 90 gives "1 hour 30 minute", each with the
            // localized words.
            int minutes = min % 60;
            int hourse = min / 60;
            
            string s = "";
            if (minutes > 0)
            {
                s = minutes.ToString() + " " + l10n.GetString("minute");
            }
            if (hourse > 0)
            {
                s = hourse.ToString() + " " + l10n.GetString("hour") + " " + s;
            }

            _textsList.Add(s);
        }

        public override void LoadSettings()
        {
        }

        #region Интерфейс о

        private void InitializeComponent()
        {
            this.head = new Header(Canvas.Parent);
            this.head.Name = "SnoozeTime";

            this.menu = new ScrollingList(Canvas.Parent, ControlsType.FormMenu);
            // head
            base.AddControl(head);

            base.AddControl(PublicControls.BtnClose);
            base.AddControl(PublicControls.BtnBack);
            base.AddControl(menu);
        }

        #endregion    
    }        
}
