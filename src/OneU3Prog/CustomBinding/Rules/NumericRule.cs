/*
 * Accepts a value only when its text parses as a 32-bit integer in the given culture. Otherwise it
 * returns a message that quotes the rejected text.
 */
using System.Globalization;
using System.Windows.Controls;

namespace OneU3Prog.CustomBinding.Rules
{
    public class NumericRule : ValidationRule
    {
        public NumericRule()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string str = (string)value;
            int number;
            // The integer style allows surrounding whitespace and a leading sign, so " -7 "
            // passes, while "2.5" or a value outside the Int32 range fails.
            if (!int.TryParse(str, NumberStyles.Integer, cultureInfo.NumberFormat, out number))
                return new ValidationResult(false, str + ": Verwenden Sie Zahlen");
            else
                return new ValidationResult(true, null);
        }
    }
}
