/*
 * Locks all of a bitmap's pixels as 32 bits per pixel, copies them into a static byte buffer, and
 * writes that buffer back to the same pixel memory before unlocking. The buffer is shared by all
 * calls and is only reallocated when a larger image arrives.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using System.Windows.Forms;

namespace TouchAlarm
{
    class ImageConverter
    {
        static byte[] rgbValues;

        public static void ChangeImage(Bitmap bmp)
        {
            // pixel format 32 bits/pixel
            PixelFormat format = PixelFormat.Format32bppRgb;
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // create bitmapdata and lock all pixels to current format
            BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadWrite, format);
            IntPtr ptr = bmpData.Scan0;
            // The byte count assumes four bytes per pixel with no padding at the end of each row.
            int bytes = bmp.Width * bmp.Height * 4;
            
            if (rgbValues == null || rgbValues.Length < bytes)
                rgbValues = new byte[bytes];

            Marshal.Copy(ptr, rgbValues, 0, bytes);

            Marshal.Copy(rgbValues, 0, ptr, bytes);

            // unlock the pixel data
            bmp.UnlockBits(bmpData);
        }
    }
}
