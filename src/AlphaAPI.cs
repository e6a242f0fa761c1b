/*
 * Draws bitmaps onto the screen in three ways: blended at one constant opacity through the native
 * AlphaBlend call, with one color keyed out through ImageAttributes, or from an image file with
 * its own per-pixel alpha through the imaging factory. The blend and file paths borrow raw device
 * contexts from Graphics objects and hand them back before returning. The DrawImageTransparent
 * overloads chain down to one worker, first defaulting the position to the origin and then the key
 * color to the skin's transparent color.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using WMImaging;

namespace TouchAlarm
{
	public partial class AlphaAPI
	{
        /// <summary>
        /// Native blend between two device contexts; DrawAlpha passes equal source and destination
        /// sizes, so the bitmap is copied 1:1 with no stretching.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint="AlphaBlend")]
        public extern static int AlphaBlend(IntPtr hdcDest,
            int xDest, int yDest,
            int cxDest, int cyDest,
            IntPtr hdcSrc, int xSrc,
            int ySrc, int cxSrc,
            int cySrc, BlendFunction blendFunction);

        /// <summary>
        /// Отрисовка изображения с прозрачностью
        /// </summary>
        /// <param name="g">Графический объект</param>
        /// <param name="b">Рисуемое изображение</param>
        /// <param name="location">Координаты</param>
        /// <param name="opacity">Прозрачность</param>
        public static void DrawAlpha(Graphics g, Bitmap b, Point location, byte opacity)
        {
            // A null bitmap or target simply draws nothing.
            if ((b == null) || (g == null))
            {
                return;
            }

            // A Graphics over the bitmap supplies the source device context that holds its pixels;
            // the using block disposes it only after its context has been released.
            using (Graphics bg = Graphics.FromImage(b))
            {
                IntPtr targetdc = g.GetHdc();
                IntPtr sourcedc = bg.GetHdc();

                BlendFunction blendFunction = new BlendFunction();
                blendFunction.BlendOp = (byte)BlendOperation.AC_SRC_OVER;
                blendFunction.BlendFlags = (byte)BlendFlags.Zero;
                // 255 draws the bitmap fully opaque, 0 leaves the target unchanged, and 128 mixes
                // the two about half and half.
                blendFunction.SourceConstantAlpha = opacity;
                // Zero means per-pixel alpha is ignored, so the constant opacity applies to the
                // whole bitmap.
                blendFunction.AlphaFormat = 0;

                AlphaBlend(targetdc, location.X, location.Y, b.Width,
                    b.Height, sourcedc, 0, 0, b.Width, b.Height, blendFunction);

                // Both contexts must be released before either Graphics is drawn on again or
                // disposed.
                g.ReleaseHdc(targetdc);
                bg.ReleaseHdc(sourcedc);
            }
        }

        /// <summary>
        /// Рисует изображение на обычный белый фон
        /// </summary>
        /// <param name="g">Графический объект</param>
        /// <param name="b">Рисуемое изображение</param>
        public static void DrawImageTransparent(Graphics g, Bitmap b)
        {
            DrawImageTransparent(g, b, new Point(0, 0));
        }

        /// <summary>
        /// Рисует изображение на обычный белый фон
        /// </summary>
        /// <param name="g">Графический объект</param>
        /// <param name="b">Рисуемое изображение</param>
        /// <param name="location">Координаты</param>
        public static void DrawImageTransparent(Graphics g, Bitmap b, Point location)
        {
            // Falls back to the color that the skin treats as transparent.
            DrawImageTransparent(g, b, location, SkinManager.TransparentColor);
        }

        /// <summary>
        /// Отрисовка изображения без частичной прозрачности
        /// </summary>
        /// <param name="g">Графический объект</param>
        /// <param name="b">Рисуемое изображение</param>
        /// <param name="location">Координаты</param>
        /// <param name="transColor">Цвет, который становится прозрачным</param>
        public static void DrawImageTransparent(Graphics g, Bitmap b, Point location, Color transColor)
        {
            if ((b == null) || (g == null))
            {
                return;
            }
            ImageAttributes imgAttr = new ImageAttributes();
            // Equal low and high keys make exactly that one color transparent and leave every
            // other color opaque.
            imgAttr.SetColorKey(transColor, transColor);

            Rectangle r = new Rectangle(location.X, location.Y,
                b.Width, b.Height);

            // Copies the whole bitmap 1:1 with its top-left corner at location.
            g.DrawImage(b, r, 0, 0,//src rectangle
                b.Width, b.Height, GraphicsUnit.Pixel, imgAttr);
        }

        /// <summary>
        /// Loads the file anew on every call and draws it so that its own alpha channel blends with
        /// what is already on graph.
        /// </summary>
        public static void DrawFullAlpha(Graphics graph, Rectangle dest, string pathToImage)
        {
            IImage pImage;
            
            Guid imgFactoryCLSID = new Guid("327ABDA8-072B-11D3-9D7B-0000F81EF32E");
 
            IImagingFactory pImgFactory = new ImagingFactory();
 
            pImgFactory.CreateImageFromFile(pathToImage, out pImage);
 
            IntPtr pDC = graph.GetHdc();
 
            // The last two values are the right and bottom edges, not a size: dest (10, 20, 100,
            // 50) becomes 10, 20, 110, 70.
            Rectangle rc = new Rectangle(dest.X, dest.Y, dest.X + dest.Width, dest.Y + dest.Height);
 
            pImage.Draw(pDC, ref rc, IntPtr.Zero);
 
            graph.ReleaseHdc(pDC);
 
            // Dropping the references leaves the COM objects to be released when they are
            // collected.
            pImage = null;
            pImgFactory = null;
        }
	}
}
