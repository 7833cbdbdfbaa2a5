/*
 * Holds one user profile behind IProfile: account defaults such as currency, starting balance and
 * leverage, display and trading flags, and nested settings objects for acceptance criteria, the
 * generator, the optimizer and two charts. The constructor gives every property a value, so a new
 * profile has no null nested object unless a caller assigns one. GetClone builds a separate
 * Profile by copying each scalar and asking each nested object for its own clone.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Setup
{
    public class Profile : IProfile
    {
        /// <summary>
        /// Starts at 10000 USD with leverage 100; IsInfoInCurrency and TradeUntilMarginCall begin
        /// true, while Autoscan and both account-chart options begin false.
        /// </summary>
        public Profile()
        {
            ProfileName = "Default profile";
            ProfileDescription = string.Empty;
            AccountCurrency = "USD";
            InitialAccount = 10000;
            Leverage = 100;
            IsInfoInCurrency = true;
            TradeUntilMarginCall = true;
            Autoscan = false;
            ShowPriceChartOnAccountChart = false;
            ShowLongShortBalanceOnAccountChart = false;
            // Nested objects are created here so callers can read through them at once without
            // null checks.
            AcceptanceCriteria = new AcceptanceCriteria();
            GeneratorOptions = new GeneratorOptions();
            GeneratorSettings = new GeneratorSettings();
            GeneratorBannedIndicators = new IndicatorNamesBySlots();
            OptimizerSettings = new OptimizerSettings();
            IndicatorChartSettings = new ChartSettings();
            TraderChartSettings = new ChartSettings();
        }

        public string ProfileName { get; set; }
        public string ProfileDescription { get; set; }
        public string AccountCurrency { get; set; }
        public int InitialAccount { get; set; }
        public int Leverage { get; set; }
        public bool IsInfoInCurrency { get; set; }
        public bool TradeUntilMarginCall { get; set; }
        public bool Autoscan { get; set; }
        public bool ShowPriceChartOnAccountChart { get; set; }
        public bool ShowLongShortBalanceOnAccountChart { get; set; }
        public AcceptanceCriteria AcceptanceCriteria { get; set; }
        public GeneratorOptions GeneratorOptions { get; set; }
        public GeneratorSettings GeneratorSettings { get; set; }
        public IndicatorNamesBySlots GeneratorBannedIndicators { get; set; }
        public OptimizerSettings OptimizerSettings { get; set; }
        public ChartSettings IndicatorChartSettings { get; set; }
        public ChartSettings TraderChartSettings { get; set; }

        /// <summary>
        /// Any property added to this class must also be copied here, or the clone silently keeps
        /// the constructor default.
        /// </summary>
        public IProfile GetClone()
        {
            // The object initializer runs after the constructor, so the nested defaults it creates
            // are replaced by the clones below; strings are immutable, so sharing them is
            // harmless.
            Profile clonedProfile = new Profile
                                        {
                                            ProfileName = ProfileName,
                                            ProfileDescription = ProfileDescription,
                                            AccountCurrency = AccountCurrency,
                                            InitialAccount = InitialAccount,
                                            Leverage = Leverage,
                                            IsInfoInCurrency = IsInfoInCurrency,
                                            TradeUntilMarginCall = TradeUntilMarginCall,
                                            Autoscan = Autoscan,
                                            ShowPriceChartOnAccountChart = ShowPriceChartOnAccountChart,
                                            ShowLongShortBalanceOnAccountChart = ShowLongShortBalanceOnAccountChart,
                                            AcceptanceCriteria = AcceptanceCriteria.GetClone(),
                                            GeneratorOptions = GeneratorOptions.GetClone(),
                                            GeneratorSettings = GeneratorSettings.GetClone(),
                                            GeneratorBannedIndicators = GeneratorBannedIndicators.GetClone(),
                                            OptimizerSettings = OptimizerSettings.GetClone(),
                                            IndicatorChartSettings = IndicatorChartSettings.GetClone(),
                                            TraderChartSettings = TraderChartSettings.GetClone()
                                        };

            return clonedProfile;
        }
    }
}
