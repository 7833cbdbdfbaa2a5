/*
 * Takes a snapshot of a backtester when constructed: it clones the strategy, copies the sessions
 * and the position and order coordinates, and reads the per-bar balance and equity series into
 * arrays. Read-only accessors then answer from those copies. Account statistics are supplied
 * separately through SetAccountStats, and until then the statistic properties return 0 or false.
 * Position and order numbers are resolved through the coordinate arrays to a session bar and an
 * index within that session.
 */
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Backtest
{
    /// <summary>
    /// A copy of a finished backtest that the charts, journals and reports read while the
    /// strategy is edited or tested again.
    /// </summary>
    public class StatsBuffer : IStatsBuffer
    {
        /// <summary>
        /// Per-bar series indexed by bar, each with one entry per copied session; point values are
        /// kept as double and cast back to int on read.
        /// </summary>
        private readonly double[] balance;
        private readonly double[] equity;
        private readonly double[] moneyBalance;
        private readonly double[] moneyEquity;
        private readonly OrderCoordinates[] ordCoordinates;
        /// <summary>
        /// Null until SetAccountStats is called; every statistic property checks it before reading.
        /// </summary>
        private IAccountStatistics accountStatistics;

        public StatsBuffer(IBacktester backtester)
        {
            // The strategy is cloned rather than referenced, while FirstBar below is read from the
            // backtester's own strategy.
            Strategy = backtester.Strategy.Clone();
            Session = backtester.GetAllSessionsCopy();
            PosCoordinates = backtester.GetPosCoordinateCopy();
            ordCoordinates = backtester.GetOrdCoordinateCopy();
            // The bar count comes from the copied sessions, so all four series line up with
            // Session.
            int bars = Session.Length;
            // Balance and Equity return int and are widened to double here; every int fits exactly
            // in a double, so the cast in Balance(bar) returns the original value.
            balance = Enumerable.Range(0, bars).Select(bar => (double) backtester.Balance(bar)).ToArray();
            equity = Enumerable.Range(0, bars).Select(bar => (double) backtester.Equity(bar)).ToArray();
            moneyBalance = Enumerable.Range(0, bars).Select(backtester.MoneyBalance).ToArray();
            moneyEquity = Enumerable.Range(0, bars).Select(backtester.MoneyEquity).ToArray();
            FirstBar = backtester.Strategy.FirstBar;
            PositionsTotal = backtester.PositionsTotal;
            IsScanPerformed = backtester.IsScanPerformed;
            NetBalance = backtester.NetBalance;
            NetMoneyBalance = backtester.NetMoneyBalance;
            MoneyProfitPerDay = backtester.MoneyProfitPerDay;
            MaxMoneyEquityDrawdown = backtester.MaxMoneyEquityDrawdown;
            WinLossRatio = backtester.WinLossRatio;
        }

        public IStrategy Strategy { get; private set; }
        public Session[] Session { get; private set; }
        public PositionCoordinates[] PosCoordinates { get; private set; }
        public int FirstBar { get; private set; }
        public int PositionsTotal { get; private set; }
        public bool IsScanPerformed { get; private set; }
        public int NetBalance { get; private set; }
        public double NetMoneyBalance { get; private set; }
        public double MoneyProfitPerDay { get; private set; }
        public double MaxMoneyEquityDrawdown { get; private set; }
        public double WinLossRatio { get; private set; }

        public bool IsCriteriaPassed
        {
            // Reports false, not an error, when no statistics have been set.
            get { return accountStatistics != null && accountStatistics.IsCriteriaPassed; }
        }

        public double AnnualizedProfit
        {
            // This and the following statistics return 0 when no statistics have been set.
            get { return accountStatistics == null ? 0 : accountStatistics.AnnualizedProfit; }
        }

        public double AverageHprPercent
        {
            get { return accountStatistics == null ? 0 : accountStatistics.AverageHprPercent; }
        }

        public double GeometricHprPercent
        {
            get { return accountStatistics == null ? 0 : accountStatistics.GeometricHprPercent; }
        }

        public double MaxDrawdownPercent
        {
            get { return accountStatistics == null ? 0 : accountStatistics.MaxDrawdownPercent; }
        }

        public double ProfitFactor
        {
            get { return accountStatistics == null ? 0 : accountStatistics.ProfitFactor; }
        }

        public double SharpeRatio
        {
            get { return accountStatistics == null ? 0 : accountStatistics.SharpeRatio; }
        }

        public double SystemQualityNumber
        {
            get { return accountStatistics == null ? 0 : accountStatistics.SystemQualityNumber; }
        }

        public void SetAccountStats(IAccountStatistics statistics)
        {
            // Replaces any earlier statistics; passing null makes the statistic properties return
            // 0 and false again.
            accountStatistics = statistics;
        }

        public Transaction SummaryTrans(int bar)
        {
            // Throws IndexOutOfRangeException for a bar outside 0 to Session.Length - 1, as do the
            // other per-bar accessors.
            return Session[bar].SummaryTrans;
        }

        public BacktestEval BackTestEval(int bar)
        {
            return Session[bar].BacktestEval;
        }

        public int Balance(int bar)
        {
            return (int) balance[bar];
        }

        public int Equity(int bar)
        {
            return (int) equity[bar];
        }

        public double MoneyBalance(int bar)
        {
            return moneyBalance[bar];
        }

        public double MoneyEquity(int bar)
        {
            return moneyEquity[bar];
        }

        public Position PosFromNumb(int posNumber)
        {
            // A coordinate of Bar 5, Pos 2 returns the third position in the session of bar 5.
            PositionCoordinates coord = PosCoordinates[posNumber];
            return Session[coord.Bar].Positions[coord.Pos];
        }

        public Order OrdFromNumb(int ordNumber)
        {
            // Orders are resolved the same way, through the order coordinate array, to a bar and
            // an index in that session's Orders.
            OrderCoordinates coord = ordCoordinates[ordNumber];
            return Session[coord.Bar].Orders[coord.Ord];
        }
    }
}
