using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// A snapshot of one finished backtest for the charts, journals and reports. The account
    /// statistics figures are read from the object given to SetAccountStats.
    /// </summary>
    public interface IStatsBuffer
    {
        IStrategy Strategy { get; }

        /// <summary> One session per bar. </summary>
        Session[] Session { get; }

        /// <summary> Where each position is, by position number. </summary>
        PositionCoordinates[] PosCoordinates { get; }

        int FirstBar { get; }
        int PositionsTotal { get; }
        bool IsScanPerformed { get; }
        int NetBalance { get; }
        double NetMoneyBalance { get; }
        double MoneyProfitPerDay { get; }
        double MaxMoneyEquityDrawdown { get; }
        double WinLossRatio { get; }

        bool IsCriteriaPassed { get; }
        double AnnualizedProfit { get; }
        double AverageHprPercent { get; }
        double GeometricHprPercent { get; }
        double MaxDrawdownPercent { get; }
        double ProfitFactor { get; }
        double SharpeRatio { get; }
        double SystemQualityNumber { get; }

        void SetAccountStats(IAccountStatistics accountStatistics);

        Transaction SummaryTrans(int bar);

        BacktestEval BackTestEval(int bar);

        int Balance(int bar);

        int Equity(int bar);

        double MoneyBalance(int bar);

        double MoneyEquity(int bar);

        Position PosFromNumb(int posNumber);

        Order OrdFromNumb(int ordNumber);
    }
}
