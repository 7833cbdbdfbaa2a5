/*
 * Computes the 32-bit FNV-1a hash of a string over its UTF-16 chars; a null string gives 0, and an
 * empty string gives the offset basis.
 */
namespace ForexStrategyBuilder.Presentation.Helpers
{
    internal sealed class StringHash
    {
        internal static uint Compute(string text)
        {
            uint hash = default(uint);
            int index = default(int);

            if (text != null)
            {
                hash = 2166136261U;
                index = 0;
                while (index < text.Length)
                {
                    // Each step wraps modulo 2^32 in the default unchecked context.
                    hash = (text[index] ^ hash) * 16777619U;
                    index++;
                }
            }
            return hash;
        }
    }
}
