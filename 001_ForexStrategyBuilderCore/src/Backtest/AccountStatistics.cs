/*
 * Derives summary figures from a finished backtest. CalculateAccountStats copies totals from the
 * backtester and walks its recorded position states to collect a profit and a return for each
 * trade. It then measures the shape of the money balance line. CalculateAcceptanceCriteria checks
 * the stored figures, along with some read straight from the backtester, against the enabled
 * limits of an AcceptanceCriteria. GetInfoRecords formats the figures for display. The backtester
 * reference and both trade lists persist between calls, so the criteria check and the info records
 * reflect the last stats calculation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Backtest
{
    /// <summary>
    /// The account statistics of a backtest, calculated from its closed trades and balance line.
    /// A user's AccountStatistics.cs in the code folder may replace this class.
    /// </summary>
    public class AccountStatistics : IAccountStatistics
    {
        /// <summary>
        /// Set by CalculateAccountStats and read later by CalculateBalanceShape and GetInfoRecords;
        /// null until the first calculation.
        /// </summary>
        private IBacktester backtester;
        /// <summary>
        /// Money profit or loss of each trade-closing position state, in position order; cleared at
        /// the start of every calculation.
        /// </summary>
        private readonly List<double> tradeProfits = new List<double>();
        /// <summary>
        /// Return of each trade as a fraction of the money balance it started from, index-aligned
        /// with tradeProfits.
        /// </summary>
        private readonly List<double> tradeReturns = new List<double>();

        public double NetBalance { get; private set; }
        public double NetMoneyBalance { get; private set; }
        public double ProfitPerDay { get; private set; }
        public double AnnualizedProfit { get; private set; }
        public double AverageHprPercent { get; private set; }
        public double GeometricHprPercent { get; private set; }
        public double MaxDrawdownPercent { get; private set; }
        public double ProfitFactor { get; private set; }
        public double SharpeRatio { get; private set; }
        public double SystemQualityNumber { get; private set; }
        public double WinLossRatio { get; private set; }
        public bool IsCriteriaPassed { get; private set; }

        /// <summary> The longest run of losing trades </summary>
        public int MaxConsecutiveLosses { get; private set; }

        /// <summary> Bars marked ambiguous </summary>
        public int AmbiguousBars { get; private set; }

        /// <summary> Largest distance of the balance from the straight line to its end, in percent of the gain </summary>
        public double SmoothBalancePercent { get; private set; }

        /// <summary> Longest stretch without a new balance high, in percent of the tested bars </summary>
        public double StagnationPercent { get; private set; }

        /// <summary> Whether a position state closes (part of) a trade </summary>
        public static bool IsTrade(Position position)
        {
            // Close and reduce states always count. A reverse state counts only as its closing
            // half (direction Closed), so the opening half of a reverse is not a trade. The &&
            // binds tighter than the ||s.
            return position.PosTransaction == Transaction.CLOSE || position.PosTransaction == Transaction.REDUCE ||
                   position.PosTransaction == Transaction.REVERSE && position.PosDir == PosDirection.Closed;
        }

        public void CalculateAccountStats(IBacktester backtester)
        {
            this.backtester = backtester;
            double initial = backtester.Profile.InitialAccount;
            NetBalance = backtester.NetBalance;
            NetMoneyBalance = Math.Round(backtester.NetMoneyBalance, 2);
            ProfitPerDay = backtester.MoneyProfitPerDay;
            WinLossRatio = backtester.WinLossRatio;
            MaxDrawdownPercent = backtester.MoneyEquityPercentDrawdown;
            // Gross profit over the absolute gross loss; with no loss larger than 0.000001, the
            // factor is reported as 0 instead of dividing by zero.
            ProfitFactor = Math.Abs(backtester.GrossMoneyLoss) > 0.000001
                ? backtester.GrossMoneyProfit / Math.Abs(backtester.GrossMoneyLoss)
                : 0;
            // Linear annual percent return on the initial account. For example, 10000 initial,
            // 11000 net and 73 tested days give 365 * 100 * 1000 / 10000 / 73 = 50 %. The result
            // is 0 when days or the initial account are not positive.
            AnnualizedProfit = backtester.TestedDays > 0 && initial > 0
                ? 365.0 * 100 * (NetMoneyBalance - initial) / initial / backtester.TestedDays
                : 0;

            tradeProfits.Clear();
            tradeReturns.Clear();
            int losses = 0;
            MaxConsecutiveLosses = 0;
            for (int numb = 0; numb < backtester.PositionsTotal; numb++)
            {
                Position position = backtester.PosFromNumb(numb);
                if (!IsTrade(position))
                    continue;
                double profit = position.PosMoneyProfitLoss;
                // The position state stores the balance after the trade, so subtracting the
                // trade's profit recovers the balance the trade started from.
                double balanceBefore = position.MoneyBalance - profit;
                tradeProfits.Add(profit);
                // A starting balance of zero or less gives a return of 0 rather than a division by
                // it.
                tradeReturns.Add(balanceBefore > 0 ? profit / balanceBefore : 0);
                // Any profit of zero or more resets the streak. For example, profits -5, -3, 0, -2
                // give streaks 1, 2, 0, 1 and a maximum of 2.
                losses = profit < 0 ? losses + 1 : 0;
                MaxConsecutiveLosses = Math.Max(MaxConsecutiveLosses, losses);
            }

            int count = tradeReturns.Count;
            // Arithmetic mean return in percent; 0 with no trades, because Average would throw on
            // an empty list.
            AverageHprPercent = count > 0 ? 100 * tradeReturns.Average() : 0;
            // Compounds every return; for example, returns 0.10 and -0.05 give 1.1 * 0.95 = 1.045.
            // An empty list leaves the seed 1.
            double product = tradeReturns.Aggregate(1.0, (p, r) => p * (1 + r));
            // Geometric mean return: a product of 1.045 over 2 trades gives sqrt(1.045) - 1, about
            // 2.22 %. A product of zero or less, from a trade losing the whole balance, has no
            // real root, so the figure is 0.
            GeometricHprPercent = count > 0 && product > 0 ? 100 * (Math.Pow(product, 1.0 / count) - 1) : 0;
            double returnsDeviation = Deviation(tradeReturns);
            // Mean return over its sample deviation, with no risk-free rate and no annualizing. It
            // is 0 for fewer than two trades or when all returns are equal.
            SharpeRatio = returnsDeviation > 0 ? tradeReturns.Average() / returnsDeviation : 0;
            double profitsDeviation = Deviation(tradeProfits);
            // Square root of the trade count times mean money profit over its deviation. For
            // example, 4 trades averaging 50 with a deviation of 100 give 2 * 50 / 100 = 1.
            SystemQualityNumber = profitsDeviation > 0 ? Math.Sqrt(count) * tradeProfits.Average() / profitsDeviation : 0;

            // Reads the backtester field stored at the top of this method.
            CalculateBalanceShape(initial);
        }

        /// <summary>
        /// Starts as passed and ANDs in each enabled check, so with no check enabled it passes.
        /// Ambiguous bars, win/loss, Sharpe, SQN, losses, smoothness and stagnation come from this
        /// object, so CalculateAccountStats must have run on the same backtest first. The rest come
        /// straight from the backtester argument.
        /// </summary>
        public void CalculateAcceptanceCriteria(IBacktester backtester, AcceptanceCriteria criteria)
        {
            bool passed = true;
            if (criteria.UseMaxAmbiguousBars)
                passed &= AmbiguousBars <= criteria.MaxAmbiguousBars;
            if (criteria.UseMinMoneyProfitPerDay)
                passed &= backtester.MoneyProfitPerDay >= criteria.MinMoneyProfitPerDay;
            if (criteria.UseMaxMoneyEquityDrawdown)
                passed &= backtester.MaxMoneyEquityDrawdown <= criteria.MaxMoneyEquityDrawdown;
            if (criteria.UseMaxPointsEquityDrawdown)
                passed &= backtester.MaxEquityDrawdown <= criteria.MaxPointsEquityDrawdown;
            if (criteria.UseMaxEquityPercentDrawdown)
                passed &= backtester.MoneyEquityPercentDrawdown <= criteria.MaxEquityPercentDrawdown;
            if (criteria.UseMinCountOfTrades)
                passed &= backtester.TotalTrades >= criteria.MinCountOfTrades;
            if (criteria.UseMaxCountOfTrades)
                passed &= backtester.TotalTrades <= criteria.MaxCountOfTrades;
            if (criteria.UseMinWinLossRatio)
                passed &= WinLossRatio >= criteria.MinWinLossRatio;
            if (criteria.UseMinSharpeRatio)
                passed &= SharpeRatio >= criteria.MinSharpeRatio;
            if (criteria.UseMinSystemQualityNumber)
                passed &= SystemQualityNumber >= criteria.MinSystemQualityNumber;
            if (criteria.UseMaxConsecLosses)
                passed &= MaxConsecutiveLosses <= criteria.MaxConsecLosses;
            if (criteria.UseMaxSmoothBalancePercent)
                passed &= SmoothBalancePercent <= criteria.MaxSmoothBalancePercent;
            if (criteria.UseMaxStagnation)
                passed &= StagnationPercent <= criteria.MaxStagnation;
            IsCriteriaPassed = passed;
        }

        public InfoRecord[] GetInfoRecords()
        {
            // Nothing to show before the first calculation.
            if (backtester == null)
                return new InfoRecord[0];
            IProfile profile = backtester.Profile;
            string currency = " " + profile.AccountCurrency;
            CultureInfo culture = CultureInfo.InvariantCulture;
            // Invariant culture keeps a point as the decimal separator whatever the machine's
            // locale.
            Func<double, string> money = value => value.ToString("F2", culture) + currency;
            Func<double, string> percent = value => value.ToString("F2", culture) + " %";
            double initial = profile.InitialAccount;
            // The account balance is flagged Bad below the initial deposit, and ambiguous bars get
            // a Warning when any exist. Max equity drawdown appears twice, in money and then in
            // percent.
            var records = new List<InfoRecord>
            {
                Record("Initial account", money(initial)),
                Record("Account balance", money(NetMoneyBalance),
                    NetMoneyBalance < initial ? InfoRecordFlag.Bad : InfoRecordFlag.Normal),
                Record("Net balance", NetBalance.ToString(culture) + " points"),
                Record("Minimum account", money(backtester.MinMoneyBalance)),
                Record("Maximum account", money(backtester.MaxMoneyBalance)),
                Record("Maximum drawdown", money(backtester.MaxMoneyDrawdown)),
                Record("Max equity drawdown", money(backtester.MaxMoneyEquityDrawdown)),
                Record("Max equity drawdown", percent(MaxDrawdownPercent)),
                Record("Gross profit", money(backtester.GrossMoneyProfit)),
                Record("Gross loss", money(backtester.GrossMoneyLoss)),
                Record("Sent orders", backtester.SentOrders.ToString(culture)),
                Record("Count of trades", backtester.TotalTrades.ToString(culture)),
                Record("Win/loss ratio", WinLossRatio.ToString("F2", culture)),
                Record("Profit factor", ProfitFactor.ToString("F2", culture)),
                Record("Profit per day", money(backtester.MoneyProfitPerDay)),
                Record("Annualized profit", percent(AnnualizedProfit)),
                Record("Average HPR", percent(AverageHprPercent)),
                Record("Geometric HPR", percent(GeometricHprPercent)),
                Record("Sharpe ratio", SharpeRatio.ToString("F2", culture)),
                Record("System quality number", SystemQualityNumber.ToString("F2", culture)),
                Record("Tested bars", (backtester.DataSet.Bars - backtester.Strategy.FirstBar).ToString(culture)),
                Record("Ambiguous bars", AmbiguousBars.ToString(culture),
                    AmbiguousBars > 0 ? InfoRecordFlag.Warning : InfoRecordFlag.Normal)
            };
            // A margin call bar of 0 is taken as no margin call; otherwise its bar time is
            // appended with the VeryBad flag.
            if (backtester.MarginCallBar > 0)
                records.Add(Record("Margin call", backtester.DataSet.Time[backtester.MarginCallBar].ToString("yyyy-MM-dd HH:mm"),
                    InfoRecordFlag.VeryBad));
            return records.ToArray();
        }

        private static InfoRecord Record(string name, string value, InfoRecordFlag flag = InfoRecordFlag.Normal)
        {
            return new InfoRecord {Name = name, Value = value, Flag = flag};
        }

        /// <summary>
        /// Sample standard deviation, dividing by n - 1. Fewer than two values give 0, which the
        /// callers read as no ratio. For example, 1 and 3 have mean 2 and squared deviations
        /// summing to 2, so the result is sqrt(2 / 1), about 1.414.
        /// </summary>
        private static double Deviation(List<double> values)
        {
            if (values.Count < 2)
                return 0;
            double mean = values.Average();
            return Math.Sqrt(values.Sum(value => (value - mean) * (value - mean)) / (values.Count - 1));
        }

        private void CalculateBalanceShape(double initial)
        {
            int firstBar = backtester.Strategy.FirstBar;
            int bars = backtester.DataSet.Bars;
            // Counts tested bars, from the strategy's first bar on, whose session the backtester
            // marked as an ambiguous trade.
            AmbiguousBars = 0;
            for (int bar = firstBar; bar < bars; bar++)
                if (backtester.Session[bar].BacktestEval == BacktestEval.AMBIGUOUS_TRADE)
                    AmbiguousBars++;

            SmoothBalancePercent = 0;
            StagnationPercent = 0;
            int tested = bars - firstBar;
            // With fewer than two tested bars there is no line to compare against, so both shape
            // figures stay 0.
            if (tested < 2)
                return;
            // Money gain from the initial account to the last bar's balance; the straight line
            // runs between the two.
            double gain = backtester.MoneyBalance(bars - 1) - initial;
            double maxDeviation = 0, high = initial;
            int highBar = firstBar, longestStagnation = 0;
            for (int bar = firstBar; bar < bars; bar++)
            {
                double value = backtester.MoneyBalance(bar);
                // For example, initial 1000, gain 500 and 11 tested bars put the line at bar
                // firstBar + 4 at 1000 + 500 * 4 / 10 = 1200.
                double line = initial + gain * (bar - firstBar) / (tested - 1);
                maxDeviation = Math.Max(maxDeviation, Math.Abs(value - line));
                // A new high (by more than 0.000001) or the last bar ends a stagnation stretch,
                // measured in bars since the previous high. Forcing the last bar counts a stretch
                // still open at the end. Because high starts at the initial account, a balance
                // that never exceeds it stagnates from the first bar.
                if (value > high + 0.000001 || bar == bars - 1)
                {
                    longestStagnation = Math.Max(longestStagnation, bar - highBar);
                    high = Math.Max(high, value);
                    highBar = bar;
                }
            }
            // Largest deviation as a percent of the absolute gain. With no gain, any deviation
            // reports 100 and a perfectly flat balance reports 0.
            SmoothBalancePercent = Math.Abs(gain) > 0.000001 ? 100 * maxDeviation / Math.Abs(gain) : maxDeviation > 0 ? 100 : 0;
            // For example, 30 bars without a new high out of 200 tested bars give 15 %.
            StagnationPercent = 100.0 * longestStagnation / tested;
        }
    }
}
