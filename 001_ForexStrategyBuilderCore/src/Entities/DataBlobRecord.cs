namespace ForexStrategyBuilder.Core.Entities
{
    /// <summary>
    /// Value type pairing a symbol and period with a URL; as a struct, copies are independent and
    /// the default has null strings and period 0.
    /// </summary>
    public struct DataBlobRecord
    {
        private string symbol;
        private int period;
        private string url;

        /// <summary>
        /// Gets or sets the symbol.
        /// </summary>
        /// <value>
        /// The symbol.
        /// </value>
        public string Symbol
        {
            get
            {
                return this.symbol;
            }

            set
            {
                this.symbol = value;
            }
        }

        /// <summary>
        /// Gets or sets the period.
        /// </summary>
        /// <value>
        /// The period.
        /// </value>
        public int Period
        {
            get
            {
                return this.period;
            }

            set
            {
                this.period = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url
        {
            get
            {
                return this.url;
            }

            set
            {
                this.url = value;
            }
        }
    }
}
