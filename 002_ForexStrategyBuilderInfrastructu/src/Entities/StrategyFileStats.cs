namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// Backtest statistics saved with a strategy file. Each Param array has the names and the
    /// matching Value array the values.
    /// </summary>
    public class StrategyFileStats
    {
        /// <summary> Account currency </summary>
        public string AccountCurrency { get; set; }

        /// <summary> Net balance in the account currency </summary>
        public double NetMoneyBalance { get; set; }

        /// <summary> Profit per day in the account currency </summary>
        public double MoneyProfitPerDay { get; set; }

        /// <summary> Win / loss ratio </summary>
        public double WinLossRatio { get; set; }

        /// <summary> Market statistics names </summary>
        public string[] MarketStatsParam { get; set; }

        /// <summary> Market statistics values </summary>
        public string[] MarketStatsValue { get; set; }

        /// <summary> Account statistics names </summary>
        public string[] AccountStatsParam { get; set; }

        /// <summary> Account statistics values </summary>
        public string[] AccountStatsValue { get; set; }

        /// <summary> Input parameters names </summary>
        public string[] InputParamsParam { get; set; }

        /// <summary> Input parameters values </summary>
        public string[] InputParamsValue { get; set; }

        /// <summary> Scaled balance line </summary>
        public string[] BalanceList { get; set; }

        /// <summary> Scaled equity line </summary>
        public string[] EquityList { get; set; }
    }
}
