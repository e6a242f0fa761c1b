using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TouchAlarm
{
	public partial class AlphaAPI
	{
#if VERSION_1_8
		[DllImport("coredll.dll")]
		public extern static int AlphaBlend(
				IntPtr hdcDest, int xDest, int yDest, int cxDest, int cyDest,
				IntPtr hdcSrc, int xSrc, int ySrc, int cxSrc, int cySrc,
				BlendFunction blendFunction);
		public static void DrawAlpha(System.Drawing.Graphics g, System.Drawing.Bitmap b, System.Drawing.Point location, byte opacity)
		{
			if ((b == null) || (g == null)) return;
			using (System.Drawing.Graphics srcBitGraph = System.Drawing.Graphics.FromImage(b))
			{
				IntPtr hdc = g.GetHdc();
				IntPtr ssda = srcBitGraph.GetHdc();
				TouchAlarm.BlendFunction blend = new TouchAlarm.BlendFunction();
				blend.BlendOp = (byte)TouchAlarm.BlendOperation.AC_SRC_OVER;
				blend.BlendFlags = (byte)TouchAlarm.BlendFlags.Zero;
				blend.SourceConstantAlpha = opacity;
				blend.AlphaFormat = 0; // no per-pixel alpha: the constant alpha applies to the whole bitmap
				AlphaBlend(hdc, location.X, location.Y, b.Width, b.Height, ssda, 0, 0, b.Width, b.Height, blend);
				g.ReleaseHdc(hdc);
				srcBitGraph.ReleaseHdc(ssda);
#endif
	}
}
#if VERSION_1_8
		public static void DrawImageTransparent(System.Drawing.Graphics g, System.Drawing.Bitmap b)
		{
			DrawImageTransparent(g, b, new System.Drawing.Point(0, 0));
		}
		public static void DrawImageTransparent(System.Drawing.Graphics g, System.Drawing.Bitmap b, System.Drawing.Point location)
		{
			DrawImageTransparent(g, b, location, SkinManager.TransparentColor);
		}
		public static void DrawImageTransparent(System.Drawing.Graphics g, System.Drawing.Bitmap b, System.Drawing.Point location, System.Drawing.Color transColor)
		{
			if ((b == null) || (g == null)) return;
			ImageAttributes tnAtts = new ImageAttributes();
			tnAtts.SetColorKey(transColor, transColor);
			Rectangle destRect = new Rectangle(location.X, location.Y, b.Width, b.Height);
			g.DrawImage(b, destRect, 0, 0, b.Width, b.Height, GraphicsUnit.Pixel, tnAtts);
		}
		public static void DrawFullAlpha(Graphics graph,  Rectangle dest , string pathToImage)
		{
			WMImaging.IImagingFactory factory = (WMImaging.IImagingFactory)
			Activator.CreateInstance(Type.
			GetTypeFromCLSID(new Guid("327ABDA8-072B-11D3-9D7B-0000F81EF32E")));
			WMImaging.IImage image;
			factory.CreateImageFromFile(pathToImage, out image);
			IntPtr hDC = graph.GetHdc();
			// step 2 draw the image at full opacitie taking care to use the proper dest rectangle attributes
			Rectangle dstRect = new Rectangle(dest.X, dest.Y, dest.X + dest.Width, dest.Y + dest.Height); 
			image.Draw(hDC, ref dstRect, System.IntPtr.Zero);
			// step 3 cleanup our mess as thanks
			graph.ReleaseHdc(hDC);
			image = null;
			factory = null;
		}
	}
}
#endif
