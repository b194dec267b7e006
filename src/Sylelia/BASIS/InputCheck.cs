namespace SYLELIA.BASIS
{
    using System;
    using System.Globalization;
    using System.Linq;

    internal enum InputType
    {
        uInt8,
    }

    /// <summary>
    /// Checks of text typed into a record field (TKDChar.Code).
    /// </summary>
    internal static class InputCheck
    {
        public const string AllowedHexChars = "0123456789ABCDEFabcdef";

        /// <summary>
        /// True when the text after _prefix is hex digits only and its value fits _type; empty text
        /// is accepted only with _allowEmpty.
        /// </summary>
        public static bool InputCheckType(string _prefix, string _value, bool _allowEmpty, InputType _type)
        {
            string digits = _value.StartsWith(_prefix) ? _value.Substring(_prefix.Length) : _value;
            if (digits.Length == 0)
                return _allowEmpty;
            if (hasNotLength(digits, AllowedHexChars))
                return false;
            // InputType.uInt8 is the only type its callers check.
            ulong max = byte.MaxValue;
            ulong number;
            return ulong.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number) && number <= max;
        }

        /// <summary>
        /// True when the text holds at least one of the characters.
        /// </summary>
        public static bool hasAny(string _value, string _chars)
        {
            return _value.Any(c => _chars.IndexOf(c) >= 0);
        }

        /// <summary>
        /// True when the text also holds characters that are not among the given ones.
        /// </summary>
        public static bool hasNotLength(string _value, string _chars)
        {
            return _value.Count(c => _chars.IndexOf(c) >= 0) != _value.Length;
        }
    }

    internal static class Help
    {
        public static T[] SubArray<T>(T[] data, int index, int length)
        {
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }

        /// <summary>
        /// Two hex digits per byte, first pair first.
        /// </summary>
        public static byte[] HexStringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(x => Convert.ToByte(hex.Substring(x * 2, 2), 16)).ToArray();
        }

        public static string SubString(string value, int start, int length)
        {
            return value.Substring(start, length);
        }
    }
}
