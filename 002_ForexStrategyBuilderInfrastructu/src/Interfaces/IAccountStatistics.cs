using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// Account statistics of one backtest. The built-in class can be replaced by one compiled from
    /// the user's code, so it is created without arguments and fed through the Calculate methods.
    /// </summary>
    public interface IAccountStatistics
    {
        double NetBalance { get; }
        double NetMoneyBalance { get; }
        double ProfitPerDay { get; }
        double AnnualizedProfit { get; }
        double AverageHprPercent { get; }
        double GeometricHprPercent { get; }
        double MaxDrawdownPercent { get; }
        double ProfitFactor { get; }
        double SharpeRatio { get; }
        double SystemQualityNumber { get; }
        double WinLossRatio { get; }

        /// <summary> Set by CalculateAcceptanceCriteria. </summary>
        bool IsCriteriaPassed { get; }

        void CalculateAccountStats(IBacktester backtester);

        void CalculateAcceptanceCriteria(IBacktester backtester, AcceptanceCriteria acceptanceCriteria);

        InfoRecord[] GetInfoRecords();
    }
}
