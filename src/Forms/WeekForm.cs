/*
 * Shows the repeat-days screen: a header, the shared close and back buttons, and a scrolling list
 * of eight check boxes, one for Always and one for each weekday. Each tick writes to
 * SettingManager, reloads every box from the settings, and then reschedules the alarm through
 * AlarmManager.SetWakeUpTime.
 */
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class WeekForm : DrivingCanvas
    {




 


    }
}
