// Stand-in for the SevenZipLzma library, which cannot be had here. It hands the decoding on to
// SharpCompress's LZMA decoder.
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZipLzma
{
    /// <summary>
    /// Unpacks an LZMA stream in the "LZMA alone" layout: 5 bytes of coder properties, the
    /// unpacked length as Int64 (-1 when unknown, then the data ends with an end marker), the
    /// packed data.
    /// </summary>
    public class ZipLzma
    {
        /// <summary> Returns the unpacked data as a seekable stream at position 0 </summary>
        public Stream Unzip(Stream input)
        {
            var reader = new BinaryReader(input);
            byte[] properties = reader.ReadBytes(5);
            long outputSize = reader.ReadInt64();
            var output = new MemoryStream();
            using (var lzma = new LzmaStream(properties, input, input.Length - input.Position, outputSize))
                lzma.CopyTo(output);
            output.Position = 0;
            return output;
        }
    }
}
