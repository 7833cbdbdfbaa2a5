using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// The strategy's signal actions, permanent protections and lot sizing, as the strategy
    /// properties dialog edits them.
    /// </summary>
    public class StrategyProperties
    {
        /// <summary> Action on a signal in the direction of the position </summary>
        public SameDirSignalAction SameSignalAction { get; set; }

        /// <summary> Action on a signal against the position </summary>
        public OppositeDirSignalAction OppSignalAction { get; set; }

        /// <summary> Whether the permanent stop loss is used </summary>
        public bool UsePermanentSL { get; set; }

        /// <summary> Permanent stop loss type </summary>
        public PermanentProtectionType PermanentSLType { get; set; }

        /// <summary> Permanent stop loss </summary>
        public int PermanentSL { get; set; }

        /// <summary> Whether the permanent take profit is used </summary>
        public bool UsePermanentTP { get; set; }

        /// <summary> Permanent take profit type </summary>
        public PermanentProtectionType PermanentTPType { get; set; }

        /// <summary> Permanent take profit </summary>
        public int PermanentTP { get; set; }

        /// <summary> Whether the break even is used </summary>
        public bool UseBreakEven { get; set; }

        /// <summary> Break even </summary>
        public int BreakEven { get; set; }

        /// <summary> Whether the amounts are in percent of the account instead of lots </summary>
        public bool UseAccountPercentEntry { get; set; }

        /// <summary> Maximum open lots </summary>
        public double MaxOpenLots { get; set; }

        /// <summary> Entry lots </summary>
        public double EntryLots { get; set; }

        /// <summary> Adding lots </summary>
        public double AddingLots { get; set; }

        /// <summary> Reducing lots </summary>
        public double ReducingLots { get; set; }

        /// <summary> Whether the martingale is used </summary>
        public bool UseMartingale { get; set; }

        /// <summary> Martingale multiplier </summary>
        public double MartingaleMultiplier { get; set; }
    }
}
