/*
 * Bool converters for read-only state: one combines two bound flags in a multi-binding, and the
 * other maps a single flag to one of two texts. Both convert one way only.
 */
using System;
using System.Windows.Data;

namespace OneU3Prog.Converter
{
    public class ReadOnlyConverter : IMultiValueConverter
    {
        public ReadOnlyConverter() { }

        public object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            bool b2 = (bool)values[0];
            bool b3 = (bool)values[1];

            // Gives true only when the first value is true and the second false. Both must be
            // bools, and fewer than two values or an unset value makes the index or cast throw.
            if (b2 && !b3)
                return true;
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class ReadOnlyConverter2 : IValueConverter
    {
        public ReadOnlyConverter2() { }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws for null or any non-bool value.
            var b = (bool)value;
            if (b == false)
                return "Null";
            return "Eins";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
