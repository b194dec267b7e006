/*
 * Validation rule that accepts text holding a year from 2001 to 3000 inclusive and rejects
 * everything else with a message.
 */
using System.Windows.Controls;
using System.Globalization;

namespace OneU3Prog
{
    public class YearValidation : ValidationRule
    {

        public YearValidation() { }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int year;
            // The value must be a string or null; text that does not parse, and the year 2000
            // itself, reach the error result.
            if (int.TryParse((string)value, out year))
            {
                if (year > 2000 && year <= 3000)
                {
                    return new ValidationResult(true, null);
                }
            }

            return new ValidationResult(false, "Ungültiges Jahr");
        }
    }
}
