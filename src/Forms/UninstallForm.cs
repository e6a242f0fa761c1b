/*
 * Uninstall survey screen. The constructor sets up the skin, shared controls, localization and log
 * itself, then builds a notice and a list of reasons. Choosing a reason only writes it to the log.
 * The close handler passes DateTime.MinValue as the run time for two helper programs, resets the
 * skin setting to "Default" and exits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace TouchAlarm.Forms
{
    public partial class UninstallForm : DrivingCanvas
    {



        #region Events


        #endregion


        
    }
}
