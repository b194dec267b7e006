/*
 * Two-way converter between an integer and the name of the matching Months enum member.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace OneU3Prog
{
    public class MonthConverter : IValueConverter
    {
        public MonthConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An int with no named member comes out as its digits, since Enum.ToString falls back
            // to the number.
            return ((Months)(int)value).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enum.Parse throws on text that is neither a member name nor a number.
            return (int)Enum.Parse(typeof(Months), value.ToString());
        }
    }
}
