/*
 * Declares helpers to parse text as a double and to shorten text.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IUtils
    {
        double ParseDouble(string input);
        string Ellipsis(string text, int length);
    }
}
