/*
 * Offers culture-tolerant number parsing and text shortening at a word boundary.
 */
using System;
using System.Globalization;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Helpers
{
    public class Utils : IUtils
    {
        public double ParseDouble(string input)
        {
            try
            {
                string decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

                // Dots and commas are both turned into the current culture's separator only when
                // that separator is absent. With a comma culture, "1.5" becomes "1,5" and parses
                // as 1.5.
                if (!input.Contains(decimalSeparator))
                {
                    input = input.Replace(".", decimalSeparator);
                    input = input.Replace(",", decimalSeparator);
                }

                return double.Parse(input);
            }
            catch
            {
                throw;
            }
        }

        public string Ellipsis(string text, int length)
        {
            try
            {
                if (text.Length <= length)
                    return text;

                // Cuts at the first space at or after position length, so the result can exceed
                // length. For "hello big world" and 7, the space at 9 gives "hello big...". Text
                // with no such space is returned whole.
                int index = text.IndexOf(" ", length, StringComparison.Ordinal);

                return index < 0 
                    ? text
                    : text.Substring(0, index) + "...";
            }
            catch
            {
                throw;
            }
        }
    }
}
