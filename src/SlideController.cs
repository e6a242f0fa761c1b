/*
 * Navigates between screens through static state: the current screen, the PictureBox the screens
 * draw into, and parallel stacks of screen types and slide directions. Going forward creates the
 * target through FormFactory, animates the switch with SlideEffect, and pushes both stacks. Going
 * back pops them and slides in a new instance of the screen below, in the opposite direction.
 * StartCanvas must run first to set the PictureBox.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TouchAlarm.Forms;
using TouchAlarm;


namespace TouchAlarm
{
    public partial class SlideController
    {






    }
}
