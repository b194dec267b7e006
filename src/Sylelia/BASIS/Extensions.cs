namespace SYLELIA.BASIS
{
    using System;

    /// <summary>
    /// Text forms of the record fields: hex without prefix ("X2", as TKDChar shows its fields),
    /// parsed back with an optional "0x" prefix; ToLong reads decimal text.
    /// </summary>
    internal static class Extensions
    {
        public static string ToHexString(this ushort value)
        {
            return value.ToString("X2");
        }

        public static string ToHexString(this byte value)
        {
            return value.ToString("X2");
        }

        public static ushort HexToUInt16(this string value)
        {
            return Convert.ToUInt16(value, 16);
        }

        public static byte HexToUInt8(this string value)
        {
            return Convert.ToByte(value, 16);
        }

        public static long HexToLong(this string value)
        {
            return Convert.ToInt64(value, 16);
        }

        public static bool ToLong(this string value, out long result)
        {
            return long.TryParse(value, out result);
        }

        public static long ToLong(this string value)
        {
            return Convert.ToInt64(value);
        }
    }
}
