/*
 * Plays a blocking slide transition between two canvases inside a PictureBox. It snapshots the
 * outgoing canvas, prepares and snapshots the incoming one, then disposes or hides the first. A
 * timed loop draws both snapshots onto the first snapshot, offset by elapsed time, and repaints
 * after each step. Finally the second snapshot is drawn whole, the second canvas is shown and
 * started, and both images are released. Static fields carry the images and the target control
 * between Slide and UpdatePict.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TouchAlarm
{
	class SlideEffect
	{
		private static Image bmp1;
		private static Image bmp2;
		private static int Pos;
		private static PictureBox _pict;

        /// <summary>
        /// Одна канва сплывает и появляется другая
        /// </summary>
        public static void Slide(DrivingCanvas canvas1, DrivingCanvas canvas2, PictureBox pict, Direction direction)
		{
            Pos = 0;
            _pict = pict;
            canvas1.Stop();
            bmp1 = canvas1.GetImage();
            canvas2.Initialize();
            canvas2.LoadSettings();
            bmp2 = canvas2.GetImage();
            _pict.Image = bmp1;
            if (canvas1.IsDispsible())
            {
                canvas1.Dispose();
            }
            else
            {
                canvas1.Hide();
            }
            long elipsedTime = 400;
            long startTimer = Helper.GetTickCount();
            int LastPos = 0;
            // These graphics draw onto bmp1 itself, so each step shifts it only by the change
            // since the previous step (Pos - LastPos), not by Pos.
            Graphics g = Graphics.FromImage(_pict.Image);
            while ((Helper.GetTickCount() - startTimer) < elipsedTime)
            {
                switch (direction)
                {
                    case Direction.Left:
                        // Pos maps elapsed ticks onto the width: 200 of 400 ticks on a 240-pixel
                        // image gives 120.
                        Pos = (int)((Helper.GetTickCount() - startTimer) * bmp1.Width / elipsedTime);
                        g.DrawImage(bmp1, Pos - LastPos, 0);
                        g.DrawImage(bmp2, Pos - bmp2.Width, 0);
                        LastPos = Pos;
                        break;
                    case Direction.Right:
                        Pos = (int)((Helper.GetTickCount() - startTimer) * bmp1.Width / elipsedTime);
                        // LastPos holds -Pos here, so -Pos - LastPos is the step's change in the
                        // negative direction.
                        g.DrawImage(bmp1, -Pos - LastPos, 0);
                        g.DrawImage(bmp2, -Pos + bmp2.Width, 0);
                        LastPos = -Pos;
                        break;
                    case Direction.Up:
                        Pos = (int)((Helper.GetTickCount() - startTimer) * bmp1.Height / elipsedTime);
                        g.DrawImage(bmp1, 0, Pos - LastPos);
                        g.DrawImage(bmp2, 0, Pos - bmp2.Height);
                        LastPos = Pos;
                        break;
                    case Direction.Down:
                        Pos = (int)((Helper.GetTickCount() - startTimer) * bmp1.Height / elipsedTime);
                        g.DrawImage(bmp1, 0, -Pos - LastPos);
                        g.DrawImage(bmp2, 0, -Pos + bmp2.Height);
                        LastPos = -Pos;
                        break;
                }
                UpdatePict();
            }
            // The loop may stop short of a full offset, so bmp2 is drawn once more at the origin.
            g.DrawImage(bmp2, 0, 0);
            g.Dispose();
            UpdatePict();
            canvas2.Show();
            canvas2.Start();
            bmp1.Dispose();
            bmp2.Dispose();
            GC.Collect();
        }

		public static void UpdatePict()
		{
			// Reassigning the same image marks the control for redraw, and Update paints it at
			// once, because the loop keeps the message queue from running.
			_pict.Image = _pict.Image;
			_pict.Update();
		}
	}
}
