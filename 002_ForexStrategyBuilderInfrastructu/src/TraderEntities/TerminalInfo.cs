namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    /// <summary>
    /// Information about the trading terminal. IsSet is false when the terminal did not answer.
    /// </summary>
    public class TerminalInfo
    {
        /// <summary> Whether the info was received </summary>
        public bool IsSet { get; set; }

        /// <summary> Terminal name </summary>
        public string TerminalName { get; set; }

        /// <summary> Company of the terminal </summary>
        public string TerminalCompany { get; set; }

        /// <summary> Path of the terminal </summary>
        public string TerminalPath { get; set; }

        /// <summary> Version of the expert advisor </summary>
        public string ExpertVersion { get; set; }

        /// <summary> Version of the library </summary>
        public string LibraryVersion { get; set; }
    }
}
