/*
 * Holds one named profile with its description, account currency, initial account and leverage,
 * and display and trading flags. It also nests settings for acceptance criteria, generator options
 * and settings, banned generator indicators, the optimizer, and two chart views.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IProfile
    {
        string ProfileName { get; set; }
        string ProfileDescription { get; set; }
        string AccountCurrency { get; set; }
        int InitialAccount { get; set; }
        int Leverage { get; set; }
        bool IsInfoInCurrency { get; set; }
        bool TradeUntilMarginCall { get; set; }
        bool Autoscan { get; set; }
        bool ShowPriceChartOnAccountChart { get; set; }
        bool ShowLongShortBalanceOnAccountChart { get; set; }
        AcceptanceCriteria AcceptanceCriteria { get; set; }
        GeneratorOptions GeneratorOptions { get; set; }
        GeneratorSettings GeneratorSettings { get; set; }
        IndicatorNamesBySlots GeneratorBannedIndicators { get; set; }
        OptimizerSettings OptimizerSettings { get; set; }
        ChartSettings IndicatorChartSettings { get; set; }
        ChartSettings TraderChartSettings { get; set; }

        /// <summary>
        /// GetClone returns the IProfile interface, whereas IInstrumentProperties.GetClone returns
        /// a concrete class.
        /// </summary>
        IProfile GetClone();
    }
}
