/*
 * Turns an available size into a day cell's width or height: parameter "w" gives width, "h" gives
 * height, and a null parameter, any other parameter or an infinite size gives 40.
 */
using System;
using System.Globalization;

namespace OneU3Prog
{
    public class CellSizeConverter : OneWayValueConverter
    {
        private const int daysToFitHorizontal = 7;
        private const double minimumValue = 10;

        public CellSizeConverter()
        { }


        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var input = (double)value;
            if (parameter != null)
            {
                if (!double.IsInfinity(input))
                {
                    // Width splits the size over seven columns, so 700 gives 700 / 7 = 100, minus
                    // 6 is 94; the floor of 10 comes before the 6 is taken off, so the width can
                    // drop to 4.
                    if (parameter.ToString() == "w")
                        return Math.Max(input / daysToFitHorizontal, minimumValue) - 6;
                    else if (parameter.ToString() == "h")
                        return Math.Max(input - 12, minimumValue);
                }
            }

            return 40d;
        }
    }
}
