/*
 * Describes a trading strategy: its names and data identity, trade context, and actions for same
 * and opposite signals. It also holds permanent stop loss, take profit and break even, lot sizing
 * and martingale, and an array of indicator slots with opening, closing and filter counts.
 * Properties and trade settings can also be read and written as grouped objects. Slot methods add
 * and remove logic slots, set the first bar and bar requirements, and list the DataIds the
 * indicators use.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.TraderEnums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IStrategy
    {
        string StrategyName { get; set; }
        string Description { get; set; }
        string ProfileName { get; set; }
        string DataSourceName { get; set; }
        string Symbol { get; set; }
        DataPeriod Period { get; set; }
        InterpolationMethod InterpolationMethod { get; set; }
        TradeContext TradeContext { get; set; }
        StrategyMeta StrategyMeta { get; set; }
        DocStatus DocStatus { get; set; }
        SameDirSignalAction SameSignalAction { get; set; }
        OppositeDirSignalAction OppSignalAction { get; set; }
        bool UsePermanentSL { get; set; }
        PermanentProtectionType PermanentSLType { get; set; }
        int PermanentSL { get; set; }
        bool UsePermanentTP { get; set; }
        PermanentProtectionType PermanentTPType { get; set; }
        int PermanentTP { get; set; }
        bool UseBreakEven { get; set; }
        int BreakEven { get; set; }
        bool UseAccountPercentEntry { get; set; }
        double MaxOpenLots { get; set; }
        double EntryLots { get; set; }
        double AddingLots { get; set; }
        double ReducingLots { get; set; }
        bool UseMartingale { get; set; }
        double MartingaleMultiplier { get; set; }

        /// <summary>
        /// GetProperties and SetProperties, like GetTradeSettings and SetTradeSettings, form a
        /// getter and setter pair for one grouped object.
        /// </summary>
        StrategyProperties GetProperties();

        void SetProperties(StrategyProperties properties);

        StrategyTradeSettings GetTradeSettings();

        void SetTradeSettings(StrategyTradeSettings tradeSettings);

        int Slots { get; }
        int OpenFilters { get; }
        int CloseFilters { get; }
        int CloseSlotNumber { get; }
        int FirstBar { get; set; }
        int MinBarsRequired { get; set; }
        int RecommendedBars { get; set; }

        IIndicatorSlot OpenSlot { get; set; }

        IIndicatorSlot CloseSlot { get; set; }

        /// <summary>
        /// Slot has only a getter, so the array itself cannot be replaced through this interface.
        /// Slots are added and removed through the Add and Remove methods below.
        /// </summary>
        IIndicatorSlot[] Slot { get; }

        SlotTypes GetSlotType(int slotNumber);

        string GetDefaultGroup(int slotNumber);

        bool IsUsingLogicalGroups { get; }

        bool IsLogicalGroupSpecial(int slotNumber);

        void SetFirstBar();

        /// <summary>
        /// Both add methods return an int.
        /// </summary>
        int AddOpeningLogicSlot();
        int AddClosingLogicSlot();

        void RemoveLogicSlot(int slotNumber);

        void RemoveAllClosingLogicSlots();

        List<DataId> UsedDataId { get; }

        /// <summary>
        /// Takes a base symbol and period, as IIndicatorSlot.GetIndicatorSymbol and
        /// GetIndicatorPeriod do.
        /// </summary>
        IEnumerable<DataId> GetIndicatorsDataId(string baseSymbol, DataPeriod basePeriod);

        /// <summary>
        /// SetUsePreviousBarValue returns a bool, while GetUsePreviousBarValue returns the flag for
        /// one slot number.
        /// </summary>
        bool SetUsePreviousBarValue();

        bool GetUsePreviousBarValue(int slotNumber);

        /// <summary>
        /// Clone and ShallowCopy both return IStrategy, as the matching methods on IIndicatorSlot
        /// return IIndicatorSlot.
        /// </summary>
        IStrategy Clone();
        IStrategy ShallowCopy();

        /// <summary>
        /// StrategyHash is read-only, while BacktestId beside it is settable.
        /// </summary>
        string StrategyHash { get; }

        int BacktestId { get; set; }

        string ParametersToString();

        string ParametersToString(ITranslationManager tm);

        void SetBarsRequired();
    }
}
