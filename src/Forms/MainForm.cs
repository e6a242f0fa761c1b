/*
 * Main alarm screen, with hour (24 steps) and minute (60 steps) rolls and a menu holding an enable
 * checkbox, a settings row and a delete row for non-main alarms. When a roll stops it restarts a
 * one-minute timer. When that timer fires, the roll values are written to SettingManager and
 * AlarmManager recomputes the wake-up time. Every navigation or close handler first disables the
 * timer and saves the values at once, so a pending edit is never left to a later tick.
 * LoadSettings pulls the stored alarm back into the controls and rebuilds the menu.
 */
#region

using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace TouchAlarm.Forms
{
    public partial class MainForm : DrivingCanvas
    {









        #region Events








        #endregion Events

    }
}
