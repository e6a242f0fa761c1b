/*
 * Draws one row of a skinned scrolling list and turns a tap on it into a click. The row has a
 * background strip between left and right caps, an optional icon, a localized name on the left, a
 * localized value on the right, and a button image that changes while pressed. Initialize must run
 * after the width and Icon are set and before any drawing. It loads the skin images, fixes the row
 * height and computes the text offsets. Every drawn Y has the scroll offset added.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TouchAlarm
{
    partial class ListButton : IScrollComponent
    {














    }
}
