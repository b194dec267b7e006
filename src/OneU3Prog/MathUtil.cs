/*
 * Integer helpers that clamp a value into an inclusive range and step it by five inside that
 * range.
 */
using System;
using System.Windows.Forms;

namespace OneU3Prog
{
    public static class MathUtil
    {
        public static int IncrementDecrementNumber(string num, int minValue, int maxVal, bool increment)
        {
            // The text is parsed and clamped before the step. With range 0–59, "57" incremented
            // gives min(62, 59) = 59, and text that does not parse starts from minValue.
            int i = ValidateNumber(num, minValue, maxVal);

            if (increment)
                i = Math.Min(i + 5, maxVal);
            else
                i = Math.Max(i - 5, minValue);

            return i;
        }

        public static int ValidateNumber(string newNum, int minValue, int maxValue)
        {
            int num;
            if (!int.TryParse(newNum, out num))
            {
                return minValue;
            }

            return ValidateNumber(num, minValue, maxValue);
        }
        
        /// <summary>
        /// The value is raised to minValue first, then lowered to maxValue, so if minValue exceeds
        /// maxValue the result is maxValue.
        /// </summary>
        public static int ValidateNumber(int newNum, int minValue, int maxValue)
        {
            newNum = Math.Max(newNum, minValue);
            newNum = Math.Min(newNum, maxValue);
            return newNum;
        }
    }
}
