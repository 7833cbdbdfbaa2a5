using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Common options of the strategy generator: the additional entry signals, the usage and the
    /// ranges [points] of the position protections, and the maximum count of logic slots.
    /// </summary>
    public class GeneratorOptions
    {
        /// <summary>
        /// A fresh instance, which is also the reset value, generates no additional signals and
        /// keeps the strategy's own protections (the first usage value). The ranges lie inside the
        /// 5..100000 range of the options dialog, and the slot counts below its default limit of 8.
        /// </summary>
        public GeneratorOptions()
        {
            GenerateSameDirSignal = false;
            GenerateOppositeDirSignal = false;
            MinimumStopLoss = 50;
            MaximumStopLoss = 1000;
            MinimumTakeProfit = 50;
            MaximumTakeProfit = 1000;
            MinimumBreakEven = 50;
            MaximumBreakEven = 1000;
            MaxOpenLogicSlots = 2;
            MaxCloseLogicSlots = 1;
        }

        /// <summary> Generate a same direction signal action </summary>
        public bool GenerateSameDirSignal { get; set; }
        /// <summary> Generate an opposite direction signal action </summary>
        public bool GenerateOppositeDirSignal { get; set; }

        /// <summary> Stop Loss usage </summary>
        public GeneratorProtectionUsage StopLossUsage { get; set; }
        /// <summary> Stop Loss range minimum </summary>
        public int MinimumStopLoss { get; set; }
        /// <summary> Stop Loss range maximum </summary>
        public int MaximumStopLoss { get; set; }

        /// <summary> Take Profit usage </summary>
        public GeneratorProtectionUsage TakeProfitUsage { get; set; }
        /// <summary> Take Profit range minimum </summary>
        public int MinimumTakeProfit { get; set; }
        /// <summary> Take Profit range maximum </summary>
        public int MaximumTakeProfit { get; set; }

        /// <summary> Break Even usage </summary>
        public GeneratorProtectionUsage BreakEvenUsage { get; set; }
        /// <summary> Break Even range minimum </summary>
        public int MinimumBreakEven { get; set; }
        /// <summary> Break Even range maximum </summary>
        public int MaximumBreakEven { get; set; }

        /// <summary> Maximum opening logic slots </summary>
        public int MaxOpenLogicSlots { get; set; }
        /// <summary> Maximum closing logic slots </summary>
        public int MaxCloseLogicSlots { get; set; }

        /// <summary> Returns a copy of every option. </summary>
        public GeneratorOptions GetClone()
        {
            return new GeneratorOptions
            {
                GenerateSameDirSignal = GenerateSameDirSignal,
                GenerateOppositeDirSignal = GenerateOppositeDirSignal,
                StopLossUsage = StopLossUsage,
                MinimumStopLoss = MinimumStopLoss,
                MaximumStopLoss = MaximumStopLoss,
                TakeProfitUsage = TakeProfitUsage,
                MinimumTakeProfit = MinimumTakeProfit,
                MaximumTakeProfit = MaximumTakeProfit,
                BreakEvenUsage = BreakEvenUsage,
                MinimumBreakEven = MinimumBreakEven,
                MaximumBreakEven = MaximumBreakEven,
                MaxOpenLogicSlots = MaxOpenLogicSlots,
                MaxCloseLogicSlots = MaxCloseLogicSlots
            };
        }
    }
}
