/*
 * Plain data holder for one repository entry, made only of public auto-properties with no
 * validation or logic, so callers may set any property or leave it at its default.
 */
using System;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class IndicatorRepoRecord
    {
        #region Properties
        
        public string Title { get; set; }
        public int Downloads { get; set; }
        public int Views { get; set; }
        public DateTime Created { get; set; }
        /// <summary>
        /// Stored as a double, so a fractional rating fits.
        /// </summary>
        public double Rating { get; set; }
        public int Comments { get; set; }
        public string Description { get; set; }
        public string AuthorName { get; set; }
        public string FileUrl { get; set; }
        public string FileName { get; set; }
        public string MqhFileUrl { get; set; }

        #endregion
    }
}
