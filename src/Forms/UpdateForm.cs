/*
 * Offers a newer version with two memo items and Download and Skip buttons. Download opens
 * SettingManager.LinkOnNewVersion with no arguments, stops the log and exits. Skip slides back to
 * the screen pushed below this one on SlideController's stack.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TouchAlarm.Forms
{
    public partial class UpdateForm : DrivingCanvas
    {










    }
}
