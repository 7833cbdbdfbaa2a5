/*
 * Declares two array conversions, from doubles to a sized int array and from ints to strings.
 */
namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IArrayHelper
    {
        int[] GetScaledArray(double[] input, int size);
        string[] ArrayToStringArray(int[] input);
    }
}
