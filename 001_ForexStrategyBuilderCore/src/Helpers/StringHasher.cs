/*
 * Computes a 32-bit FNV-1a hash over a string's UTF-16 chars, returning 0 for null; failures are
 * published with the text, partial hash and index, then rethrown.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using ns0;

namespace ForexStrategyBuilder.Core.Helpers
{
	internal sealed class StringHasher
	{
		internal static uint ComputeStringHash(string text)
		{
			uint result = 0u;
			int num = 0;
			try
			{
				if (text != null)
				{
					result = 2166136261u;
                    for (num = 0; num < text.Length; num++)
					{
						// Each char is XORed in, then multiplied by the FNV prime, and uint
						// arithmetic wraps on overflow.
						result = ((uint)text[num] ^ result) * 16777619u;
					}
				}
			}
			catch (Exception ex)
			{
                ExceptionManager.Publish(ex, text, new object[]
				{
					result,
					num
				});
				throw;
			}
			return result;
		}
	}
}
