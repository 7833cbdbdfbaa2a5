/*
 * Fills a BalanceChartDto with per-bar balance and equity series from a backtester for the small
 * account chart. The constructor stores the backtester's data set, intrabar data, strategy and
 * profile. It also takes the tick statistics when a tick data set exists. GetSmallBalanceChartDto
 * sizes every series to the bar count. The profile then chooses between the money-valued methods
 * and the plain-valued methods.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Backtest
{
    public class BalanceChartStats : ForexStrategyBuilder.Core.Interfaces.IBalanceChartStats
    {
        private readonly IBacktester backtester;
        private readonly IDataSet dataSet;
        private readonly IIntrabarDataSet intrabarDataSet;
        /// <summary>
        /// Stays null when the backtester has no tick data set; GetSmallBalanceChartDto checks this
        /// before copying.
        /// </summary>
        private readonly IntrabarDataStats tickStats;
        private readonly IProfile profile;
        private readonly IStrategy strategy;

        public BalanceChartStats(IBacktester backtester)
        {
            this.backtester = backtester;
            dataSet = backtester.DataSet;
            intrabarDataSet = backtester.IntrabarDataSet;
            strategy = backtester.Strategy;
            profile = backtester.Profile;
            if (backtester.TickDataSet != null)
            {
                tickStats = backtester.TickDataSet.TickStats;
            }
        }

        public BalanceChartDto GetSmallBalanceChartDto()
        {
            // The bar count sizes all four arrays; with zero bars they are empty and every loop is
            // skipped.
            var bars = dataSet.Bars;
            // NetBalance follows the same currency choice as the series below. IsPositions is true
            // when at least one position exists.
            var balanceChartDto = new BalanceChartDto
            {
                MarginCallBar = backtester.MarginCallBar,
                NetBalance = profile.IsInfoInCurrency ? backtester.NetMoneyBalance : backtester.NetBalance,
                FirstBar = strategy.FirstBar,
                Balance = new double[bars],
                Equity = new double[bars],
                LongBalance = new double[bars],
                ShortBalance = new double[bars],
                IsPositions = (backtester.PositionsTotal > 0),
                IsScanPerformed = backtester.IsScanPerformed
            };
            // Intrabar periods and tick stats are optional, so they keep their default values when
            // absent.
            if (intrabarDataSet != null)
            {
                balanceChartDto.IntrabarPeriods = intrabarDataSet.IntraBarsPeriods;
            }
            if (tickStats != null)
            {
                balanceChartDto.TickStats = tickStats;
            }
            // For example, with 3 bars and IsInfoInCurrency true, Balance becomes
            // [MoneyBalance(0), MoneyBalance(1), MoneyBalance(2)].
            if (profile.IsInfoInCurrency)
            {
                for (var bar = 0; bar < bars; bar++)
                {
                    balanceChartDto.Balance[bar] = backtester.MoneyBalance(bar);
                    balanceChartDto.Equity[bar] = backtester.MoneyEquity(bar);
                }
                // Long and short series are filled only when the profile asks for them; otherwise
                // those arrays stay all zeros.
                if (profile.ShowLongShortBalanceOnAccountChart)
                {
                    for (var bar = 0; bar < bars; bar++)
                    {
                        balanceChartDto.LongBalance[bar] = backtester.LongMoneyBalance[bar];
                        balanceChartDto.ShortBalance[bar] = backtester.ShortMoneyBalance[bar];
                    }
                }
            }
            else
            {
                // Non-currency mode reads Balance(bar) and Equity(bar) instead of the money
                // versions, with the same indexing.
                for (var bar = 0; bar < bars; bar++)
                {
                    balanceChartDto.Balance[bar] = backtester.Balance(bar);
                    balanceChartDto.Equity[bar] = backtester.Equity(bar);
                }
                if (profile.ShowLongShortBalanceOnAccountChart)
                {
                    for (var bar = 0; bar < bars; bar++)
                    {
                        balanceChartDto.LongBalance[bar] = backtester.LongBalance[bar];
                        balanceChartDto.ShortBalance[bar] = backtester.ShortBalance[bar];
                    }
                }
            }
            return balanceChartDto;
        }
    }
}
