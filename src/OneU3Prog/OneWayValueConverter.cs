/*
 * Base for single-value converters that only convert toward the target; subclasses supply Convert,
 * and ConvertBack always throws, so it only suits bindings that never write back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace OneU3Prog
{
    public abstract class OneWayValueConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Keine Rückkonvertierung möglich.");
        }
    }
}
