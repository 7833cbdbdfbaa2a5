using System;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> One strategy of the strategy repository's index </summary>
    public class StrategyRepoRecord
    {
        /// <summary> Record id </summary>
        public int Id { get; set; }

        /// <summary> Author id </summary>
        public int AuthorId { get; set; }

        /// <summary> Author name </summary>
        public string AuthorName { get; set; }

        /// <summary> Title </summary>
        public string Title { get; set; }

        /// <summary> Description </summary>
        public string Description { get; set; }

        /// <summary> Symbol </summary>
        public string Symbol { get; set; }

        /// <summary> Period </summary>
        public DataPeriod Period { get; set; }

        /// <summary> Rating from the votes </summary>
        public double Rating { get; set; }

        /// <summary> Number of comments </summary>
        public int Comments { get; set; }

        /// <summary> Number of downloads </summary>
        public int Downloads { get; set; }

        /// <summary> Number of views </summary>
        public int Views { get; set; }

        /// <summary> Time of creation </summary>
        public DateTime Created { get; set; }

        /// <summary> Time of the last update </summary>
        public DateTime Updated { get; set; }

        /// <summary> SHA-1 of the strategy file </summary>
        public string Sha1 { get; set; }

        /// <summary> Web page name </summary>
        public string Slug { get; set; }

        /// <summary> Address of the strategy file </summary>
        public string FileUrl { get; set; }
    }
}
