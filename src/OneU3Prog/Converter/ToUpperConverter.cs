/*
 * Change the case of bound strings for display and never write back to the source. Both derive
 * from the MahApps MarkupConverter base, which lets XAML use them directly as markup extensions.
 * ToUpper and ToLower use the thread's current culture rather than the culture argument.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace OneU3Prog.Converter
{
    public class ToUpperConverter : MahApps.Metro.Converters.MarkupConverter
    {
        public ToUpperConverter() { }

        protected override object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            var valueAsString = value as string;
            // Non-string values, null included, pass through unchanged, so numbers or other
            // objects still display.
            if (valueAsString == null)
                return value;
            return valueAsString.ToUpper();
        }

        protected override object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding.DoNothing tells WPF to leave the source property as it is, so editing the
            // target never changes the source.
            return Binding.DoNothing;
        }
    }

    public class ToLowerConverter : MahApps.Metro.Converters.MarkupConverter
    {
        public ToLowerConverter() { }

        protected override object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            var valueAsString = value as string;
            if (valueAsString == null)
                return value;
            // As in ToUpperConverter, non-strings were returned as they came just above.
            return valueAsString.ToLower();
        }

        protected override object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
