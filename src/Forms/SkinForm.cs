/*
 * Presents the skin settings menu. Whenever the skin list or either check box changes, it stores
 * the choices, stops the form, reloads the skin and repositions the shared close and back buttons.
 * It then copies any shadow flags the skin defines into the settings, rebuilds the menu and
 * restarts. LoadSettings fills the menu from the current settings, so it must run after the
 * settings update for the controls to show the new skin.
 */
using System;
using System.Windows.Forms;

namespace TouchAlarm.Forms
{
    public partial class SkinForm : DrivingCanvas
    {





    }
}
