/*
 * Stand-in for the Windows Mobile imaging library (IImagingFactory / IImage): images are decoded
 * with System.Drawing and drawn onto the device context handed in by the program.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WMImaging
{
    public interface IImage
    {
        uint Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr srcRect);
    }

    public interface IImagingFactory
    {
        uint CreateImageFromFile(string filename, out IImage image);
    }

    [Guid("327ABDA8-072B-11D3-9D7B-0000F81EF32E")]
    public class ImagingFactory : IImagingFactory
    {
        public uint CreateImageFromFile(string filename, out IImage image)
        {
            image = new FileImage(filename.Replace('\\', System.IO.Path.DirectorySeparatorChar));
            return 0;
        }
    }

    class FileImage : IImage
    {
        private readonly string _path;

        public FileImage(string path)
        {
            _path = path;
        }

        /// <summary>dstRect holds left, top, right and bottom, as the native RECT does.</summary>
        public uint Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr srcRect)
        {
            using (Bitmap bmp = new Bitmap(_path))
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                g.DrawImage(bmp, Rectangle.FromLTRB(dstRect.X, dstRect.Y, dstRect.Width, dstRect.Height));
            }
            return 0;
        }
    }
}
