using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    /// <summary>
    /// A symbol's market info as read from the terminal, one value per terminal mode. IsSet is
    /// false when nothing was read.
    /// </summary>
    public class TraderMarketInfo
    {
        /// <summary> Whether the info was received </summary>
        public bool IsSet { get; set; }

        /// <summary> Digits of the price </summary>
        public double ModeDigits { get; set; }

        /// <summary> Spread in points </summary>
        public double ModeSpread { get; set; }

        /// <summary> Stop level in points </summary>
        public double ModeStopLevel { get; set; }

        /// <summary> Lot size </summary>
        public double ModeLotSize { get; set; }

        /// <summary> Tick value in the account currency </summary>
        public double ModeTickValue { get; set; }

        /// <summary> Long swap </summary>
        public double ModeSwapLong { get; set; }

        /// <summary> Short swap </summary>
        public double ModeSwapShort { get; set; }

        /// <summary> Minimum lot </summary>
        public double ModeMinLot { get; set; }

        /// <summary> Lot step </summary>
        public double ModeLotStep { get; set; }

        /// <summary> Maximum lot </summary>
        public double ModeMaxLot { get; set; }

        /// <summary> Margin required for one lot </summary>
        public double ModeMarginRequired { get; set; }

        /// <summary> The market info for an info panel </summary>
        public InfoRecord[] GetInfoPanelDto()
        {
            return new[]
            {
                new InfoRecord {Name = "Digits", Value = ModeDigits.ToString("F0")},
                new InfoRecord {Name = "Spread", Value = ModeSpread.ToString("F2")},
                new InfoRecord {Name = "Stop level", Value = ModeStopLevel.ToString("F2")},
                new InfoRecord {Name = "Lot size", Value = ModeLotSize.ToString("F0")},
                new InfoRecord {Name = "Tick value", Value = ModeTickValue.ToString("F5")},
                new InfoRecord {Name = "Swap long", Value = ModeSwapLong.ToString("F2")},
                new InfoRecord {Name = "Swap short", Value = ModeSwapShort.ToString("F2")},
                new InfoRecord {Name = "Minimum lot", Value = ModeMinLot.ToString("F2")},
                new InfoRecord {Name = "Lot step", Value = ModeLotStep.ToString("F2")},
                new InfoRecord {Name = "Maximum lot", Value = ModeMaxLot.ToString("F2")},
                new InfoRecord {Name = "Margin required", Value = ModeMarginRequired.ToString("F2")}
            };
        }
    }
}
