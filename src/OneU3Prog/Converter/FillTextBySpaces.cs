/*
 * Shows strings unchanged and, on the way back to the source, right-pads edited text with spaces
 * to the width given as the converter parameter.
 */
using System;
using System.Windows.Data;

namespace OneU3Prog.Converter
{
    public class FillTextBySpaces : IValueConverter
    {
        public FillTextBySpaces() { }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture) => value;

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is string text)
                return text.PadRight((int)parameter);
            return value;
        }
    }
}
