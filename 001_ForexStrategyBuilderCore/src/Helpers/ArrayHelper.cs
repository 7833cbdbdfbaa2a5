/*
 * Shrinks or stretches a series of doubles to a fixed number of integer slots, and turns int
 * arrays into culture-invariant strings.
 */
using System;
using System.Globalization;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Helpers
{
    public class ArrayHelper : IArrayHelper
    {
        /// <summary>
        /// Scales array to a specific Size
        /// </summary>
        public int[] GetScaledArray(double[] input, int size)
        {
            var outputArray = new int[size];
            // Input elements per output slot, e.g. 5 inputs into 2 slots gives 2.5.
            double ratio = input.Length/(double)size;
            for(int i=0; i<size; i++)
            {
                // Bucket bounds use floor and ceiling, so a fractional ratio makes neighbouring
                // buckets share an edge element: with ratio 2.5, slot 0 covers indices 0 to 2 and
                // slot 1 covers 2 to 4.
                int start = (int)Math.Floor(i * ratio);
                int end = (int)Math.Ceiling((i + 1) * ratio);
                if (end > input.Length)
                    end = input.Length;
                double sum = 0;
                int count = 0;
                for(int j = start; j < end; j++)
                {
                    sum += input[j];
                    count++;
                }
                // Math.Round rounds halves to the nearest even number by default, so an average of
                // 2.5 becomes 2.
                outputArray[i] = (int)(count == 0 ? input[start] : Math.Round(sum/count));
            }
            return outputArray;
        }

        /// <summary>
        /// Converts an int array to a string array
        /// </summary>
        public string[] ArrayToStringArray(int[] input)
        {
            var outputArray = new string[input.Length];
            for (int i = 0; i < input.Length; i++)
                outputArray[i] = input[i].ToString(CultureInfo.InvariantCulture);
            return outputArray;
        }
    }
}
