/*
 * Sets up the main window: one full-screen PictureBox handed to the shared controls, the form
 * factory and SlideController. The constructor initializes logging, settings, licensing, skin,
 * localization, shared controls and the form factory, in that order. It may schedule a
 * synchronizer and starts a thread for licence SMS. It then opens the update screen, the
 * registration reminder or the main screen. Whichever path is taken, the finally block stops sound
 * and vibration and reschedules the next wake-up.
 */
using System.Threading;
using System.Windows.Forms;
using TouchAlarm.Forms;
using System.IO;
using System;

namespace TouchAlarm {

    public partial class WMForm : Form {






    }
}
