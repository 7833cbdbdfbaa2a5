namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// The limits a backtest must meet to be accepted. Each limit has its own Use switch, and a
    /// fresh instance, which is also the reset value, has every switch off.
    /// </summary>
    public class AcceptanceCriteria
    {
        /// <summary>
        /// The defaults lie inside the ranges of the Acceptance Criteria page.
        /// </summary>
        public AcceptanceCriteria()
        {
            MaxAmbiguousBars = 10;
            MinMoneyProfitPerDay = 5;
            MaxMoneyEquityDrawdown = 1000;
            MaxPointsEquityDrawdown = 1000;
            MaxEquityPercentDrawdown = 25;
            MinCountOfTrades = 100;
            MaxCountOfTrades = 1000;
            MinWinLossRatio = 0.5;
            MinSharpeRatio = 0.5;
            MinSystemQualityNumber = 1;
            MaxConsecLosses = 10;
            MaxSmoothBalancePercent = 20;
            MaxStagnation = 30;
        }

        /// <summary> Maximum ambiguous bars </summary>
        public int MaxAmbiguousBars { get; set; }
        /// <summary> Minimum profit per day [currency] </summary>
        public int MinMoneyProfitPerDay { get; set; }
        /// <summary> Maximum equity drawdown [currency] </summary>
        public int MaxMoneyEquityDrawdown { get; set; }
        /// <summary> Maximum equity drawdown [points] </summary>
        public int MaxPointsEquityDrawdown { get; set; }
        /// <summary> Maximum equity drawdown [%] </summary>
        public int MaxEquityPercentDrawdown { get; set; }
        /// <summary> Minimum count of trades </summary>
        public int MinCountOfTrades { get; set; }
        /// <summary> Maximum count of trades </summary>
        public int MaxCountOfTrades { get; set; }
        /// <summary> Minimum win / loss ratio </summary>
        public double MinWinLossRatio { get; set; }
        /// <summary> Minimum Sharpe ratio </summary>
        public double MinSharpeRatio { get; set; }
        /// <summary> Minimum system quality number </summary>
        public double MinSystemQualityNumber { get; set; }
        /// <summary> Maximum consecutive losses </summary>
        public int MaxConsecLosses { get; set; }
        /// <summary> Maximum deviation [%] of the balance from a smooth line </summary>
        public int MaxSmoothBalancePercent { get; set; }
        /// <summary> Maximum stagnation </summary>
        public int MaxStagnation { get; set; }

        /// <summary> Use maximum ambiguous bars </summary>
        public bool UseMaxAmbiguousBars { get; set; }
        /// <summary> Use minimum profit per day </summary>
        public bool UseMinMoneyProfitPerDay { get; set; }
        /// <summary> Use maximum equity drawdown [currency] </summary>
        public bool UseMaxMoneyEquityDrawdown { get; set; }
        /// <summary> Use maximum equity drawdown [points] </summary>
        public bool UseMaxPointsEquityDrawdown { get; set; }
        /// <summary> Use maximum equity drawdown [%] </summary>
        public bool UseMaxEquityPercentDrawdown { get; set; }
        /// <summary> Use minimum count of trades </summary>
        public bool UseMinCountOfTrades { get; set; }
        /// <summary> Use maximum count of trades </summary>
        public bool UseMaxCountOfTrades { get; set; }
        /// <summary> Use minimum win / loss ratio </summary>
        public bool UseMinWinLossRatio { get; set; }
        /// <summary> Use minimum Sharpe ratio </summary>
        public bool UseMinSharpeRatio { get; set; }
        /// <summary> Use minimum system quality number </summary>
        public bool UseMinSystemQualityNumber { get; set; }
        /// <summary> Use maximum consecutive losses </summary>
        public bool UseMaxConsecLosses { get; set; }
        /// <summary> Use the non-linear balance filter </summary>
        public bool UseMaxSmoothBalancePercent { get; set; }
        /// <summary> Use maximum stagnation </summary>
        public bool UseMaxStagnation { get; set; }

        /// <summary> Returns a copy of every limit and switch. </summary>
        public AcceptanceCriteria GetClone()
        {
            return new AcceptanceCriteria
            {
                MaxAmbiguousBars = MaxAmbiguousBars,
                MinMoneyProfitPerDay = MinMoneyProfitPerDay,
                MaxMoneyEquityDrawdown = MaxMoneyEquityDrawdown,
                MaxPointsEquityDrawdown = MaxPointsEquityDrawdown,
                MaxEquityPercentDrawdown = MaxEquityPercentDrawdown,
                MinCountOfTrades = MinCountOfTrades,
                MaxCountOfTrades = MaxCountOfTrades,
                MinWinLossRatio = MinWinLossRatio,
                MinSharpeRatio = MinSharpeRatio,
                MinSystemQualityNumber = MinSystemQualityNumber,
                MaxConsecLosses = MaxConsecLosses,
                MaxSmoothBalancePercent = MaxSmoothBalancePercent,
                MaxStagnation = MaxStagnation,
                UseMaxAmbiguousBars = UseMaxAmbiguousBars,
                UseMinMoneyProfitPerDay = UseMinMoneyProfitPerDay,
                UseMaxMoneyEquityDrawdown = UseMaxMoneyEquityDrawdown,
                UseMaxPointsEquityDrawdown = UseMaxPointsEquityDrawdown,
                UseMaxEquityPercentDrawdown = UseMaxEquityPercentDrawdown,
                UseMinCountOfTrades = UseMinCountOfTrades,
                UseMaxCountOfTrades = UseMaxCountOfTrades,
                UseMinWinLossRatio = UseMinWinLossRatio,
                UseMinSharpeRatio = UseMinSharpeRatio,
                UseMinSystemQualityNumber = UseMinSystemQualityNumber,
                UseMaxConsecLosses = UseMaxConsecLosses,
                UseMaxSmoothBalancePercent = UseMaxSmoothBalancePercent,
                UseMaxStagnation = UseMaxStagnation
            };
        }
    }
}
