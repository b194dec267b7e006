/*
 * Parses a string in the SyleliaDateTime format into a DateTime for a date picker, one way only.
 */
using SYLELIA.NW;
using System;
using System.Windows.Data;

namespace OneU3Prog.Converter
{
    public class SyleliaDateTimeToDatePicker : IValueConverter
    {
        public SyleliaDateTimeToDatePicker() { }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Whatever TryParse writes to ret is returned whether or not parsing succeeded; a
            // non-string value makes the cast throw.
            var ok = SyleliaDateTime.TryParse((string)value, out DateTime ret);
            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
