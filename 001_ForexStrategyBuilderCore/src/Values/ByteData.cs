/*
 * Holds a byte array inside a sealed, assembly-internal wrapper class.
 */
namespace ForexStrategyBuilder.Core.Values
{
    internal sealed class ByteData
    {
        internal ByteData(byte[] bytes)
        {
            // No copy is made, so the caller's array is shared.
            this.Bytes = bytes;
        }

        internal byte[] Bytes;
    }
}
