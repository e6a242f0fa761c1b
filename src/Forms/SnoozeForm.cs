/*
 * Shows one button for each fixed snooze length. A press adds that length to the current alarm's
 * snooze time, reschedules the wake-up, silences sound and vibration, and exits the program.
 */
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class SnoozeForm : DrivingCanvas
    {








    }
}
