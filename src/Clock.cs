/*
 * Draws the current time as five image cells (two hour digits, a middle glyph, two minute digits),
 * centred in a PictureBox laid in front of the parent control. Initialize sizes the box from the
 * skin and creates its bitmap, and it must run before Draw. Draw repaints the bitmap only when the
 * hour or minute has moved on or a redraw was forced. Update then pushes the changed bitmap to the
 * screen and clears the flag, so callers pair Draw with Update in each cycle.
 */
namespace TouchAlarm
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal partial class Clock : IControl, IDisposable
    {













    }
}
