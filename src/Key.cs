/*
 * Converts between strings, hex text and byte arrays for the licensing code, and carries a key and
 * IV pair. Hex text becomes bytes two characters at a time, and bytes go back to uppercase hex two
 * digits each. StrHexToTrimHexBytes chains parse, nibble folding and formatting, so its output has
 * only the digits 0 to 9.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;


namespace TouchAlarm
{
    /// <summary>
    /// Holds a symmetric key in FirstPart and its IV in SecondPart; LicensManager fills one pair
    /// for the stored record and another pair.
    /// </summary>
    public class KeyInfo
    {
        public byte[] FirstPart;

        public byte[] SecondPart;
    }
    public class ByteConverter
    {
        /// <summary>
        /// Copies the first size UTF-8 bytes of str; the string must encode to at least size bytes
        /// or the loop throws.
        /// </summary>
        public static byte[] StringToBytes(string str, int size)
        {
            byte[] com = Encoding.UTF8.GetBytes(str);
            byte[] source = com;
            byte[] destination = new byte[size];
            for (int i = 0; i < destination.Length; i++)
            {
                destination[i] = source[i];
            }
            return destination;
        }

        public static string StrHexToTrimHexBytes(string sourceHex)
        {
            byte[] source = StrHexBytesToBytes(sourceHex);
            byte[] trim = BytesToTrimBytes(source);
            return BytesToStrHexBytes(trim);
        }

        /// <summary>
        /// Folds each nibble above 9 to 16 minus it, so A..F become 6..1; e.g. 0xAF gives high 6
        /// and low 1, so 0x61.
        /// </summary>
        public static byte[] BytesToTrimBytes(byte[] sourceBytes)
        {
            byte low = 0;
            byte height = 0;
            byte result = 0;
            byte[] resultBytes = new byte[sourceBytes.Length];
            for (int i = 0; i < sourceBytes.Length; i++)
            {
                low = (byte)(sourceBytes[i] & 0x0f);
                height = (byte)(sourceBytes[i] >> 4);
                if (low > 9) low = (byte)(16 - low);
                if (height > 9) height = (byte)(16 - height);
                result = (byte)(height << 4);
                result |= low;
                resultBytes[i] = result;
            }
            return resultBytes;
        }
        public static string BytesToStrHexBytes(Byte[] hb)
        {
            string str = "";
            for (int i = 0; i < hb.Length; i++)
            {
                str += hb[i].ToString("X2");
            }
            return str;
        }

        public static byte[] StrHexBytesToBytes(string value)
        {
            return StrHexBytesToBytes(value, -1);
        }

        /// <summary>
        /// A maxLen of -1 means length/2, so a trailing odd character is ignored ("1A2" gives one
        /// byte 0x1A); a larger maxLen makes Substring throw.
        /// </summary>
        public static byte[] StrHexBytesToBytes(string value, int maxLen)
        {
            Encoding enc = Encoding.UTF8;
            if (maxLen == -1)
            {
                maxLen = value.Length / 2;
            }
            byte[] res = new byte[maxLen];
            NumberStyles numberStyles = NumberStyles.HexNumber;

            for (int i = 0; i < res.Length; i++)
            {
                string str = value.Substring(i * 2, 2);
                res[i] = byte.Parse(str, numberStyles);
            }
            return res;
        }

    }

}
