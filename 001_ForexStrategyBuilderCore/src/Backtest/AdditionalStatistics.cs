/*
 * Builds a table of trade figures for all trades, long trades and short trades.
 * CalculateAdditionalStatistics collects the profit of each trade-closing position state, in money
 * or in points as the profile chooses. It registers every figure as a translated name plus a
 * format and a function over a list of profits, then evaluates every function on the three lists.
 * GetAdditionalStatsPanelDto hands the four index-aligned string lists to the panel, so it returns
 * empty arrays before the first calculation.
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
    /// Trade figures of a backtest split into long, short and all trades, in money or in points
    /// as the profile shows its info.
    /// </summary>
    public class AdditionalStatistics : IAdditionalStatistics
    {
        private readonly IBacktester backtester;
        private readonly ITranslationManager translationManager;
        private readonly List<string> names = new List<string>();
        private readonly List<string> totalValues = new List<string>();
        private readonly List<string> longValues = new List<string>();
        private readonly List<string> shortValues = new List<string>();
        /// <summary>
        /// Format and calculation of each figure, index-aligned with names. Each value list is
        /// produced by applying these in the same order to one profit list.
        /// </summary>
        private readonly List<Tuple<string, Func<List<double>, double>>> figures =
            new List<Tuple<string, Func<List<double>, double>>>();

        public AdditionalStatistics(IBacktester backtester, ITranslationManager translationManager)
        {
            this.backtester = backtester;
            this.translationManager = translationManager;
        }

        public void CalculateAdditionalStatistics()
        {
            // All five lists are rebuilt on every call, so names and values stay aligned with
            // exactly one entry per figure.
            names.Clear();
            figures.Clear();
            totalValues.Clear();
            longValues.Clear();
            shortValues.Clear();

            bool inMoney = backtester.Profile.IsInfoInCurrency;
            var all = new List<double>();
            var longs = new List<double>();
            var shorts = new List<double>();
            for (int numb = 0; numb < backtester.PositionsTotal; numb++)
            {
                Position position = backtester.PosFromNumb(numb);
                if (!AccountStatistics.IsTrade(position))
                    continue;
                // In points the backtester's PosProfitLoss is used, which the F0 format below
                // shows without decimals.
                double profit = inMoney ? position.PosMoneyProfitLoss : position.PosProfitLoss;
                all.Add(profit);
                // A sell order closes a long position.
                bool isLong = backtester.OrdFromNumb(position.PosOrdNumb).OrdDir == OrderDirection.Sell;
                (isLong ? longs : shorts).Add(profit);
            }

            // Money figures keep two decimals and point figures none; counts always use F0 and the
            // ratio F2.
            string format = inMoney ? "F2" : "F0";
            Add("Net profit", format, t => t.Sum());
            Add("Gross profit", format, t => t.Where(p => p > 0).Sum());
            Add("Gross loss", format, t => t.Where(p => p < 0).Sum());
            Add("Count of trades", "F0", t => t.Count);
            Add("Winning trades", "F0", t => t.Count(p => p > 0));
            Add("Losing trades", "F0", t => t.Count(p => p < 0));
            // Winners over all trades; for example, 6 winners in 10 trades give 0.60. Break-even
            // trades count in the total but as neither win nor loss.
            Add("Win/loss ratio", "F2", t => t.Count > 0 ? (double) t.Count(p => p > 0) / t.Count : 0);
            Add("Average profit per trade", format, t => t.Count > 0 ? t.Average() : 0);
            // Clamped at 0, so a list without a winning trade shows 0 rather than its smallest
            // loss. The largest loss is likewise clamped to at most 0.
            Add("Largest winning trade", format, t => t.Count > 0 ? Math.Max(t.Max(), 0) : 0);
            Add("Largest losing trade", format, t => t.Count > 0 ? Math.Min(t.Min(), 0) : 0);
            Add("Max consecutive wins", "F0", t => LongestRun(t, p => p > 0));
            Add("Max consecutive losses", "F0", t => LongestRun(t, p => p < 0));

            totalValues.AddRange(Calculated(all));
            longValues.AddRange(Calculated(longs));
            shortValues.AddRange(Calculated(shorts));
        }

        public AdditionalStatsPanelDto GetAdditionalStatsPanelDto()
        {
            return new AdditionalStatsPanelDto
            {
                AdditionalStatsParamName = names.ToArray(),
                AdditionalStatsValueTotal = totalValues.ToArray(),
                AdditionalStatsValueLong = longValues.ToArray(),
                AdditionalStatsValueShort = shortValues.ToArray()
            };
        }

        private void Add(string name, string format, Func<List<double>, double> figure)
        {
            names.Add(translationManager.T("Statistics", name));
            figures.Add(Tuple.Create(format, figure));
        }

        private IEnumerable<string> Calculated(List<double> trades)
        {
            // Evaluates every registered figure on one profit list and formats it with the
            // invariant culture. The Select is lazy, but AddRange runs it immediately.
            return figures.Select(f => f.Item2(trades).ToString(f.Item1, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Longest run of consecutive profits meeting the predicate, in list order. For example, 5,
        /// -2, -1, 3, -4 gives 2 for losses and 1 for wins; an empty list gives 0.
        /// </summary>
        private static double LongestRun(List<double> trades, Func<double, bool> predicate)
        {
            int run = 0, longest = 0;
            foreach (double profit in trades)
            {
                run = predicate(profit) ? run + 1 : 0;
                longest = Math.Max(longest, run);
            }
            return longest;
        }
    }
}
