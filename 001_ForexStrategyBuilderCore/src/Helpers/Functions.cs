/*
 * Makes a follow-on name by raising a trailing "(n)" counter by one, or by adding " (1)" when
 * there is none.
 */
namespace ForexStrategyBuilder.Core.Helpers
{
    using System;
    using System.Text.RegularExpressions;
    using ForexStrategyBuilder.Infrastructure.Interfaces;

    public class Functions : IFunctions
    {
        public string SetNextSuffixToName(string name)
        {
            try
            {
                // "Report (2)" becomes "Report (3)" and "Report" becomes "Report (1)". The digits
                // must end the string, and a number too large for int makes int.Parse throw.
                Regex regex = new Regex(@"\((?<1>\d+)\)$");
                Match match = regex.Match(name);
                if (match.Success)
                {
                    int num = int.Parse(match.Result("$1")) + 1;
                    name = regex.Replace(name, string.Format("({0})", num.ToString()));
                }
                else
                {
                    name = string.Format("{0} (1)", name);
                }
                return name;
            }
            catch
            {
                throw;
            }
        }
    }
}
