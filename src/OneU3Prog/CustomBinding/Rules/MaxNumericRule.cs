/*
 * Validation rule that runs the base numeric check first, then rejects input whose parsed float
 * value is above MaxValue.
 */
using System.Globalization;
using System.Windows.Controls;

namespace OneU3Prog.CustomBinding.Rules
{
	public class MaxNumericRule : NumericRule
	{
		private int maxValue;

		public int MaxValue
		{
			get
			{
				return this.maxValue;
			}
			set
			{
				this.maxValue = value;
			}
		}

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			ValidationResult validationResult = base.Validate(value, cultureInfo);
			ValidationResult result;
			// A failing base result is returned unchanged, so the parse below only runs on input
			// the base rule accepted.
			if (!validationResult.IsValid)
			{
				result = validationResult;
			}
			else
			{
				float parsedValue = float.Parse(value.ToString(), NumberStyles.Any);
				// The comparison is strict, so with MaxValue 10, "10" passes and "10.5" fails.
				if (parsedValue > (float)this.MaxValue)
				{
					string text = string.Format("Is ui nay cc {0}", this.MaxValue);
					result = new ValidationResult(false, text);
				}
				else
				{
					result = validationResult;
				}
			}
			return result;
		}
	}
}
