/*
 * Extends the integer check with an inclusive lower bound. A failure from the base rule is
 * returned unchanged, and only text the base rule accepted is parsed and compared against
 * MinValue.
 */
using System.Globalization;
using System.Windows.Controls;

namespace OneU3Prog.CustomBinding.Rules
{
    public class MinNumericRule : NumericRule
    {
        /// <summary>
        /// Stays 0 when MinValue is never set.
        /// </summary>
        private int _minValue;

        public MinNumericRule()
        {
        }

        public int MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
            }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult baseValidation = base.Validate(value, cultureInfo);

            // Returning early means the float parse below only ever sees text that already passed
            // the integer check.
            if (baseValidation.IsValid == false)
            {
                return baseValidation; ;
            }

            string str = (string)value;
            float number = float.Parse(str, NumberStyles.Integer);

            // With MinValue 5, input "3" fails with a message naming 5, while "5" passes.
            if (number < MinValue)
            {
                string error = string.Format("Verwenden Sie eine Zahl ≥ {0}", (object)MinValue);
                return new ValidationResult(false, error);
            }

            return baseValidation;
        }
    }
}
