using System;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// A compiled or cached file's record: the source it was made from and that source's last
    /// write time, which tells whether it is still up to date.
    /// </summary>
    public class LibRecord
    {
        /// <summary> Source file name </summary>
        public string SourceFileName { get; set; }

        /// <summary> Last write time of the source file </summary>
        public DateTime SourceLastWriteTime { get; set; }
    }
}
