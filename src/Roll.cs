/*
 * Draws a two-digit rolling wheel in its own PictureBox and holds a value from 0 to
 * CountOfDivision - 1, which is 60 by default. Its state is Position, a pixel offset into an
 * endless strip of digit cells, each as tall as the digit image. The value is whichever cell sits
 * in the centred glass window. Dragging moves the strip; on release it coasts under constant
 * deceleration, and then a snap phase aligns the nearest cell and calls OnStop. Initialize must
 * run first. After that the owner calls Draw repeatedly to advance the motion, Update to show it,
 * and RedrawAll to paint the frames and shading.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace TouchAlarm
{
    partial class Roll : IControl, IDisposable
    {






















        











        #region Члены IDisposable


        #endregion

    }
}
