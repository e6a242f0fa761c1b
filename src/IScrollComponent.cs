/*
 * Declares what an item inside a scrolling list provides: settable bounds, left and right side
 * images, mouse handling, drawing and layout calculation, with each mouse and drawing call also
 * receiving a y_dislocation value.
 */
using System.Drawing;

namespace TouchAlarm
{
    partial interface IScrollComponent
    {










    }
}
