/*
 * Holds one close button, back button and waiting screen that every form shares and adds to its
 * canvas. Init builds them once from the current skin and header setting. It must run before any
 * property is read, since the fields are assigned only there. ReInitLocation repositions the
 * buttons after a skin or header change. The close button shuts the application down, and the back
 * button slides to the previous screen.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TouchAlarm.Forms
{
    public partial class PublicControls
    {






    }
}
