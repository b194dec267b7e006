/*
 * Looks up a display text for a bound value in the displayValues table of an EnumDisplayer passed
 * as the converter parameter, and converts one way only.
 */
using SYLELIA.NW;
using System;
using System.Collections;
using System.Windows.Data;

namespace OneU3Prog.Converter
{
    public class EnumStringConverter : IValueConverter
    {
        public EnumStringConverter() { }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {

            EnumDisplayer edEventId = parameter as EnumDisplayer;
            if (edEventId != null)
            {
                foreach (DictionaryEntry item in edEventId.displayValues)
                {
                    // Key and value are compared by their ToString text, so an enum member matches
                    // a key of the same name whatever their types; a null value throws here once
                    // the table has an entry.
                    if (item.Key.ToString() == value.ToString())
                    {
                        return item.Value;
                    }
                }
            }
            // Returned both when the parameter is not an EnumDisplayer and when no key matches.
            return "nv";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
