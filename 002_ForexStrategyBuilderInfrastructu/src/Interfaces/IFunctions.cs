/*
 * Declares one helper that returns a name with its next suffix applied.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IFunctions
    {
        string SetNextSuffixToName(string name);
    }
}
