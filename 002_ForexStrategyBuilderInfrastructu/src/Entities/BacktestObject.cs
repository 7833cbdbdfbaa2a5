using System;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// The results of one backtest: the backtester and the statistics calculated from it.
    /// </summary>
    public class BacktestObject
    {
        /// <summary> Backtester </summary>
        public IBacktester Backtester { get; set; }

        /// <summary> Account statistics </summary>
        public IAccountStatistics AccountStatistics { get; set; }

        /// <summary> Account statistics as info records </summary>
        public InfoRecord[] AccountStatsInfoRecords { get; set; }

        /// <summary> Additional statistics </summary>
        public IAdditionalStatistics AdditionalStatistics { get; set; }

        /// <summary> Additional statistics for the panel </summary>
        public AdditionalStatsPanelDto AdditionalStatsPanelDto { get; set; }

        /// <summary> Balance chart data </summary>
        public BalanceChartDto BalanceChartDto { get; set; }

        /// <summary> Stats buffer </summary>
        public IStatsBuffer StatsBuffer { get; set; }

        /// <summary> Name of the backtested strategy </summary>
        public string StrategyName
        {
            get { return Backtester.Strategy.StrategyName; }
        }

        /// <summary>
        /// The account statistics figure chosen by the sorting method, so that a higher score is
        /// always better. Max drawdown gives 100 minus the drawdown percent, and balance is in
        /// money or in points as the profile shows its info.
        /// </summary>
        public double GetScore(SortingMethod sortingMethod)
        {
            switch (sortingMethod)
            {
                case SortingMethod.Balance:
                    return Backtester.Profile.IsInfoInCurrency
                        ? AccountStatistics.NetMoneyBalance
                        : AccountStatistics.NetBalance;
                case SortingMethod.SystemQuality:
                    return AccountStatistics.SystemQualityNumber;
                case SortingMethod.SharpeRatio:
                    return AccountStatistics.SharpeRatio;
                case SortingMethod.MaxDrawdown:
                    return 100 - AccountStatistics.MaxDrawdownPercent;
                case SortingMethod.AnnualizedProfit:
                    return AccountStatistics.AnnualizedProfit;
                case SortingMethod.AverageHPR:
                    return AccountStatistics.AverageHprPercent;
                case SortingMethod.GeometricHPR:
                    return AccountStatistics.GeometricHprPercent;
                case SortingMethod.ProfitFactor:
                    return AccountStatistics.ProfitFactor;
                case SortingMethod.WinLossRatio:
                    return AccountStatistics.WinLossRatio;
                default:
                    throw new ArgumentOutOfRangeException("sortingMethod");
            }
        }
    }
}
