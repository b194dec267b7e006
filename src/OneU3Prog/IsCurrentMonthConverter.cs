/*
 * Multi-binding converter that reports whether a cell belongs to the shown month by comparing two
 * integers.
 */
using System;
using System.Globalization;

namespace OneU3Prog
{
    public class IsCurrentMonthConverter : OneWayMultiValueConverter
    {
        public IsCurrentMonthConverter()
        {
        }

        public override object Convert(object[] values, Type targetType,
                object parameter, CultureInfo culture)
        {
            // A null first value returns true before any cast; otherwise values[1] and values[2]
            // must be boxed ints, so 3 and 3 give true.
            if (values[0] == null)
            {
                return true;
            }

            int test = (int)values[1];
            int current = (int)values[2];
            return test == current;
        }
    }
}
