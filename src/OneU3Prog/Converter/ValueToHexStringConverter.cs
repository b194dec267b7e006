/*
 * Show integers as hexadecimal text. ValueToHexStringConverter formats any value whose text parses
 * as uint, adding a 0x prefix. HexConverter formats 16-bit values as uppercase hex and parses hex
 * text back to an int.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace OneU3Prog.Converter
{
    public class ValueToHexStringConverter : IValueConverter
    {
        public ValueToHexStringConverter() { }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The value goes through its default text, so 255 or "255" both become "0xff",
            // lowercase and unpadded. Negatives and fractions give "nv", and null throws at
            // ToString.
            if (uint.TryParse(value.ToString(), out uint ret))
            {
                return "0x" + System.Convert.ToString(ret, 16);
            }
            return "nv";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class HexConverter : MahApps.Metro.Converters.MarkupConverter
    {
        public HexConverter() { }

        protected override object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only Int16 and UInt16 are formatted: a short of -1 gives "FFFF" and 4096 gives
            // "1000". Every other type, null included, returns the number 0.
            switch (System.Convert.GetTypeCode(value))
            {
                case TypeCode.Int16:
                    {
                        var local = System.Convert.ToInt16(value);
                        return local.ToString("X");
                    }
                case TypeCode.UInt16:
                    {
                        var local = System.Convert.ToUInt16(value);
                        return local.ToString("X");
                    }
                default: return 0;
            }
        }

        protected override object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Reads the text as hex, so "FF" gives 255; a "0x" prefix, invalid text or a
            // non-string value throws.
            return int.Parse((string)value, NumberStyles.HexNumber);
        }
    }
}
