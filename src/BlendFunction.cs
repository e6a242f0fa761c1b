/*
 * Defines a four-byte blend descriptor and named values for its fields, in the same order as the
 * GDI BLENDFUNCTION used by AlphaBlend: operation, flags, constant alpha from 0 (transparent) to
 * 255 (opaque), then alpha format.
 */
namespace TouchAlarm
{
    /// <summary>
    /// Structure of a blend function.
    /// </summary>
    public struct BlendFunction
    {
        /// <summary>
        /// Fill in here the BlendOperation value.
        /// </summary>
        public byte BlendOp;
        /// <summary>
        /// Fill in here the BlendFlags value.
        /// </summary>
        public byte BlendFlags;
        /// <summary>
        /// Alpha Layer
        /// </summary>
        public byte SourceConstantAlpha;
        /// <summary>
        /// Fill in here the AlphaFormat value.
        /// </summary>
        public byte AlphaFormat;
    }
    /// <summary>
    /// Blend operations.
    /// </summary>
    public enum BlendOperation : byte
    {
        AC_SRC_OVER = 0x00,		// default
    }

    /// <summary>
    /// Blend flags.
    /// </summary>
    public enum BlendFlags : byte
    {
        Zero = 0x00,		// default
    }

    /// <summary>
    /// Alpha format.
    /// </summary>
    public enum AlphaFormat : byte
    {
        /// <summary>
        /// With this flag, GDI expects each source pixel's colour channels to be already multiplied
        /// by its alpha.
        /// </summary>
        AC_SRC_ALPHA = 0x01,	// This flag is set when the bitmap has per-pixel alpha values.
    }
}
