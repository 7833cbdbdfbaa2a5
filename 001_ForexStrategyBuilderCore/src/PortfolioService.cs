/*
 * Merges several strategies' backtest results into one account curve. CalculatePortfolio keeps the
 * buffers whose data is loaded and builds one sorted time axis from all their tested bars. It then
 * walks that axis with a forward-only bar cursor per strategy, adding each strategy's gain into
 * shared balance and equity arrays. Those arrays then become the two charts and the statistics
 * records. ExportPortfolio reads the same arrays, so it writes whatever the last calculation left,
 * or only a header line before any calculation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Trades the given backtests as one account: at each bar time the portfolio balance and
    /// equity are the initial account of the first strategy's profile plus every strategy's gain
    /// so far, each strategy taken at its last bar not later than that time.
    /// </summary>
    public class PortfolioService : IPortfolioService
    {
        private readonly IDataHolder dataHolder;
        private readonly IDialogService dialogService;
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly IProfileManager profileManager;
        /// <summary>
        /// times, balance and equity always have the same length and are aligned by index t;
        /// CalculatePortfolio replaces all three together.
        /// </summary>
        private DateTime[] times = new DateTime[0];
        private double[] balance = new double[0];
        private double[] equity = new double[0];

        public PortfolioService(IDataHolder dataHolder, IProfileManager profileManager, IDialogService dialogService,
            IDirStructure dirStructure, IIoHelper ioHelper)
        {
            if (dataHolder == null) throw new ArgumentNullException("dataHolder");
            if (profileManager == null) throw new ArgumentNullException("profileManager");
            if (dialogService == null) throw new ArgumentNullException("dialogService");
            if (dirStructure == null) throw new ArgumentNullException("dirStructure");
            if (ioHelper == null) throw new ArgumentNullException("ioHelper");

            this.dataHolder = dataHolder;
            this.profileManager = profileManager;
            this.dialogService = dialogService;
            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
            // Starts empty rather than null, which is also what a calculation with no usable
            // buffer leaves.
            PortfolioInfo = new InfoRecord[0];
        }

        public InfoRecord[] PortfolioInfo { get; private set; }

        /// <summary> Null until a portfolio with at least one tested bar is calculated. </summary>
        public LineChartDto BalanceChart { get; private set; }

        public LineChartDto EquityChart { get; private set; }

        /// <summary> The longest time without a new balance high, or null. </summary>
        public StagnationDto MaxStagnation { get; private set; }

        /// <summary>
        /// Buffers whose data set is no longer loaded are left out.
        /// </summary>
        public void CalculatePortfolio(IStatsBuffer[] statsBuffers)
        {
            var buffers = new List<IStatsBuffer>();
            var barTimes = new List<DateTime[]>();
            foreach (IStatsBuffer statsBuffer in statsBuffers)
            {
                IDataSet dataSet = dataHolder.GetLoadedData(statsBuffer.Strategy.TradeContext.DataId);
                // A buffer whose first tested bar lies at or past the end of its data set has
                // nothing to add, so it is dropped like an unloaded one.
                if (dataSet == null || statsBuffer.FirstBar >= dataSet.Bars)
                    continue;
                buffers.Add(statsBuffer);
                // barTimes stays parallel to buffers: index i in both refers to the same strategy.
                barTimes.Add(dataSet.Time);
            }

            // Results are reset before the early return below, so an empty portfolio leaves no
            // charts or statistics from an earlier run.
            PortfolioInfo = new InfoRecord[0];
            BalanceChart = null;
            EquityChart = null;
            MaxStagnation = null;
            // The time axis is the union of every kept strategy's bar times from its first tested
            // bar on, with duplicates merged. Example: bars at 10:00 and 11:00 for one strategy
            // and at 10:30 and 11:00 for another give 10:00, 10:30, 11:00.
            times = buffers.SelectMany((buffer, i) => barTimes[i].Skip(buffer.FirstBar)).Distinct().OrderBy(time => time).ToArray();
            balance = new double[times.Length];
            equity = new double[times.Length];
            if (times.Length == 0)
                return;

            // The first buffer's profile supplies the starting amount and the currency for the
            // whole portfolio; each strategy's own initial account is subtracted below to get its
            // gain.
            IProfile[] profiles = buffers.Select(buffer => profileManager.GetProfile(buffer.Strategy.ProfileName)).ToArray();
            double initial = profiles[0].InitialAccount;
            // Each cursor starts one before the first tested bar, meaning no bar has been reached
            // yet; earlier bars are never visited.
            var bars = buffers.Select(buffer => buffer.FirstBar - 1).ToArray();
            for (int t = 0; t < times.Length; t++)
            {
                balance[t] = initial;
                equity[t] = initial;
                for (int i = 0; i < buffers.Count; i++)
                {
                    // Moves the cursor to the last bar at or before times[t]; since times ascends,
                    // a cursor only moves forward. In the example above, at 10:00 the second
                    // strategy's cursor is still before its first bar, so it adds nothing and the
                    // portfolio shows only the first strategy's gain.
                    while (bars[i] + 1 < barTimes[i].Length && barTimes[i][bars[i] + 1] <= times[t])
                        bars[i]++;
                    if (bars[i] < buffers[i].FirstBar)
                        continue;
                    // Only the gain is added: a strategy at balance 10050 on a 10000 profile
                    // raises the portfolio by 50, whatever the first profile's initial amount is.
                    balance[t] += buffers[i].MoneyBalance(bars[i]) - profiles[i].InitialAccount;
                    equity[t] += buffers[i].MoneyEquity(bars[i]) - profiles[i].InitialAccount;
                }
            }

            BalanceChart = GetLineChart("Balance", balance);
            EquityChart = GetLineChart("Equity", equity);
            SetStats(buffers.Count, initial, profiles[0].AccountCurrency);
        }

        /// <summary>
        /// Writes the portfolio lines as a CSV file of time, balance and equity, to the path the
        /// user chooses.
        /// </summary>
        public void ExportPortfolio()
        {
            // The dialog starts at Portfolio.csv in the user files folder; a null or empty path
            // writes nothing.
            string path = dialogService.ExportDataDialog(Path.Combine(dirStructure.PathUserFiles, "Portfolio.csv"));
            if (string.IsNullOrEmpty(path))
                return;

            // Invariant culture keeps '.' as the decimal mark and the date digits fixed, so commas
            // in the output separate only the three columns.
            CultureInfo culture = CultureInfo.InvariantCulture;
            var sb = new StringBuilder();
            sb.AppendLine("Time,Balance,Equity");
            for (int t = 0; t < times.Length; t++)
                sb.AppendLine(string.Join(",", times[t].ToString("yyyy-MM-dd HH:mm", culture),
                    balance[t].ToString("F2", culture), equity[t].ToString("F2", culture)));
            ioHelper.WriteTextFile(path, sb.ToString());
        }

        /// <summary>
        /// The line holds a point where the value changes, and the first and the last point.
        /// </summary>
        private LineChartDto GetLineChart(string text, double[] values)
        {
            // The check t == 0 comes first, so values[t - 1] is never read at index 0. Example:
            // values 100, 100, 100, 105, 105 give points at t = 0, 3 and 4; changes of 0.000001 or
            // less count as no change.
            var lineChartDto = new LineChartDto {Text = text};
            for (int t = 0; t < times.Length; t++)
                if (t == 0 || t == times.Length - 1 || Math.Abs(values[t] - values[t - 1]) > 0.000001)
                    lineChartDto.Line.Add(times[t], values[t]);
            return lineChartDto;
        }

        private void SetStats(int strategies, double initial, string accountCurrency)
        {
            CultureInfo culture = CultureInfo.InvariantCulture;
            string currency = " " + accountCurrency;
            double maxDrawdown = 0, maxEquityDrawdown = 0, maxEquityDrawdownPercent = 0;
            // Both highs start at the initial account, so a portfolio that opens below it already
            // shows a drawdown; highIndex 0 makes the first time the start of the first stagnation
            // span.
            double high = initial, equityHigh = initial;
            int highIndex = 0, stagnationStart = 0, stagnationEnd = 0;
            for (int t = 0; t < times.Length; t++)
            {
                // Balance drawdown is measured against the last recorded high, which moves only on
                // a rise of more than 0.000001 below, while the equity high follows every step.
                maxDrawdown = Math.Max(maxDrawdown, high - balance[t]);
                equityHigh = Math.Max(equityHigh, equity[t]);
                maxEquityDrawdown = Math.Max(maxEquityDrawdown, equityHigh - equity[t]);
                // Skipped while the equity high is zero or negative, which avoids dividing by
                // zero.
                if (equityHigh > 0)
                    maxEquityDrawdownPercent = Math.Max(maxEquityDrawdownPercent, 100 * (equityHigh - equity[t]) / equityHigh);
                // A stagnation span ends at each new balance high, and the last time closes the
                // open one. Example with daily points 1000, 1010, 1005, 1008, 1020 and initial
                // 1000: day 1 is a high, giving the span 0 to 1; day 4 is both a high and the last
                // point, giving the span 1 to 4 of three days, which wins.
                if (balance[t] > high + 0.000001 || t == times.Length - 1)
                {
                    if ((times[t] - times[highIndex]) > (times[stagnationEnd] - times[stagnationStart]))
                    {
                        stagnationStart = highIndex;
                        stagnationEnd = t;
                    }
                    // The span is measured before the high moves, so a new high at the last point
                    // still closes the span that led to it.
                    if (balance[t] > high + 0.000001)
                    {
                        high = balance[t];
                        highIndex = t;
                    }
                }
            }

            // Profit per day divides this by the calendar days from the first to the last time,
            // and is 0 when there is only one time.
            double netProfit = balance[times.Length - 1] - initial;
            double days = (times[times.Length - 1] - times[0]).TotalDays;
            // MaxStagnation stays null only when no span longer than zero was found, as with a
            // single time point, in which case the Stagnation record shows 0 days.
            if (stagnationEnd > stagnationStart)
                MaxStagnation = new StagnationDto {StartTime = times[stagnationStart], EndTime = times[stagnationEnd]};

            PortfolioInfo = new[]
            {
                new InfoRecord {Name = "Strategies", Value = strategies.ToString(culture)},
                new InfoRecord {Name = "Initial account", Value = initial.ToString("F2", culture) + currency},
                new InfoRecord
                {
                    Name = "Account balance", Value = balance[times.Length - 1].ToString("F2", culture) + currency,
                    Flag = netProfit < 0 ? InfoRecordFlag.Bad : InfoRecordFlag.Normal
                },
                new InfoRecord {Name = "Maximum drawdown", Value = maxDrawdown.ToString("F2", culture) + currency},
                new InfoRecord {Name = "Max equity drawdown", Value = maxEquityDrawdown.ToString("F2", culture) + currency},
                new InfoRecord {Name = "Max equity drawdown", Value = maxEquityDrawdownPercent.ToString("F2", culture) + " %"},
                new InfoRecord
                {
                    Name = "Profit per day", Value = (days > 0 ? netProfit / days : 0).ToString("F2", culture) + currency
                },
                new InfoRecord
                {
                    Name = "Stagnation", Value = (times[stagnationEnd] - times[stagnationStart]).TotalDays.ToString("F0", culture) + " days"
                }
            };
        }
    }
}
