/*
 * Holds shared static state: the int maximum and minimum, an object used as a lock, and two empty
 * in-memory streams. The static constructor sets all of them once, before the class is first used.
 */
namespace ForexStrategyBuilder.Infrastructure
{
    using System;
    using System.IO;

    internal class CompressionState
    {
        private static readonly object syncRoot;

        private static readonly int maxValue;

        private static readonly int minValue;

        private static readonly MemoryStream inputStream;

        private static readonly MemoryStream outputStream;

        private static readonly byte flag;

        static CompressionState()
        {
            inputStream = null;
            outputStream = null;
            maxValue = System.Int32.MaxValue;
            minValue = System.Int32.MinValue;
            // A capacity of zero gives empty streams that grow as data is written to them.
            inputStream = new MemoryStream(0);
            outputStream = new MemoryStream(0);
            syncRoot = new object();
        }
    }
}
