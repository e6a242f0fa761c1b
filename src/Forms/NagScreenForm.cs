/*
 * Purchase reminder screen with a message, an "already bought" row, a skip button and a purchase
 * button. Skip goes back to the previous form, purchase slides to the country form and "already
 * bought" slides to the restore form. The skip button's background offset follows the header
 * position setting.
 */
using System.Drawing;

namespace TouchAlarm.Forms
{
    public partial class NagScreenForm : DrivingCanvas
    {




        #region Events




        #endregion Events


    }
}
