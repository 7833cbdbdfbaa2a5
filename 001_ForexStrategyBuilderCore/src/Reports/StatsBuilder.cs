/*
 * Builds report data for a named strategy: a list of translated, labelled input-parameter records,
 * and a file-stats object that combines market stats, account stats, those input parameters and
 * shortened balance and equity curves. Both public paths first ask the strategy holder whether the
 * strategy exists and return null if it does not. The strategy holder supplies the data id,
 * profile name, interpolation method and first bar. The profile manager supplies the profile, and
 * the data source manager supplies the instrument properties. Backtest results come from the
 * backtest manager's stats buffer. GetStrategyFileStats reuses the single-argument
 * GetInputParameters, which looks up the data set and hands it to the two-argument overload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Reports
{
    /// <summary>
    /// Holds no state beyond the eight injected services, all assigned once in the constructor, so
    /// every call reads current values from those services.
    /// </summary>
    public class StatsBuilder : IStatsBuilder
    {
        /// <summary>
        /// Caps how many points each of BalanceList and EquityList may hold: 10,000 chart points
        /// shrink to 600, while 250 points stay at 250.
        /// </summary>
        private const int MaxChartPoints = 600;

        private readonly IArrayHelper arrayHelper;
        private readonly IBacktestManager backtestManager;
        private readonly IDataHolder dataHolder;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IProfileManager profileManager;
        private readonly IStrategyHolder strategyHolder;
        private readonly ITranslationManager translationManager;
        private readonly IUtils utils;

        /// <summary>
        /// Every dependency is checked before any field is assigned, so a null argument throws
        /// ArgumentNullException naming that parameter (the translation manager as "tm") and no
        /// object is built.
        /// </summary>
        public StatsBuilder(IProfileManager profileManager, IDataSourceManager dataSourceManager, IDataHolder dataHolder,
            IStrategyHolder strategyHolder, IBacktestManager backtestManager, IArrayHelper arrayHelper, IUtils utils,
            ITranslationManager tm)
        {
            if (profileManager == null)
            {
                throw new ArgumentNullException("profileManager");
            }
            if (dataSourceManager == null)
            {
                throw new ArgumentNullException("dataSourceManager");
            }
            if (dataHolder == null)
            {
                throw new ArgumentNullException("dataHolder");
            }
            if (strategyHolder == null)
            {
                throw new ArgumentNullException("strategyHolder");
            }
            if (backtestManager == null)
            {
                throw new ArgumentNullException("backtestManager");
            }
            if (arrayHelper == null)
            {
                throw new ArgumentNullException("arrayHelper");
            }
            if (utils == null)
            {
                throw new ArgumentNullException("utils");
            }
            if (tm == null)
            {
                throw new ArgumentNullException("tm");
            }
            this.profileManager = profileManager;
            this.dataSourceManager = dataSourceManager;
            this.dataHolder = dataHolder;
            this.strategyHolder = strategyHolder;
            this.backtestManager = backtestManager;
            this.arrayHelper = arrayHelper;
            this.utils = utils;
            this.translationManager = tm;
        }

        /// <summary>
        /// Resolves the data set from the data holder by the strategy's DataId and delegates; that
        /// data may be null, and the overload then shows those rows as Unknown and flags them Bad.
        /// </summary>
        public InfoRecord[] GetInputParameters(string strategyName)
        {
            if (!this.strategyHolder.IsStrategy(strategyName))
            {
                return null;
            }
            DataId dataId = this.strategyHolder.StrategyDataId(strategyName);
            IDataSet data = this.dataHolder.GetData(dataId);
            return this.GetInputParameters(strategyName, data);
        }

        /// <summary>
        /// The DataId, and so the source, symbol and period shown, always comes from the strategy
        /// holder; the dataSet argument only supplies bar count, update time and first bar time.
        /// Records are added in a fixed order, which GetStrategyFileStats copies position by
        /// position.
        /// </summary>
        public InfoRecord[] GetInputParameters(string strategyName, IDataSet dataSet)
        {
            if (!this.strategyHolder.IsStrategy(strategyName))
            {
                return null;
            }
            DataId dataId = this.strategyHolder.StrategyDataId(strategyName);
            string profileName = this.strategyHolder.StrategyProfileName(strategyName);
            IProfile profile = this.profileManager.GetProfile(profileName);
            InterpolationMethod interpolationMethod = this.strategyHolder.StrategyInterpolationMethod(strategyName);
            string source = dataId.Source;
            string symbol = dataId.Symbol;
            // When the symbol is not known to the source, instrumentProperties stays null, and
            // each later read of it sits behind an isSymbol check.
            bool isSymbol = this.dataSourceManager.IsSymbol(source, symbol);
            IInstrumentProperties instrumentProperties = (isSymbol ? this.dataSourceManager.GetSymbol(source, symbol) : null);
            // Stays Unknown when the symbol is unknown, or when none of the branches below
            // matches, such as an account currency outside USD, EUR, GBP and JPY.
            string exchangeRate = this.translationManager.T("Statistics", "Unknown");
            if (isSymbol)
            {
                // The checks run in order: an instrument priced in the account currency needs no
                // rate. A forex symbol beginning with the account currency, such as "USDJPY" for a
                // USD account, uses the deal price. Otherwise the matching rate is shown with four
                // decimals, so 1.2345678 becomes "1.2346".
                if (instrumentProperties.PriceIn == profile.AccountCurrency)
                {
                    exchangeRate = this.translationManager.T("Statistics", "Not used");
                }
                else if (instrumentProperties.InstrType == InstrumentType.Forex && symbol.StartsWith(profile.AccountCurrency))
                {
                    exchangeRate = this.translationManager.T("Statistics", "Deal price");
                }
                else if (profile.AccountCurrency == "USD")
                {
                    exchangeRate = instrumentProperties.RateToUSD.ToString("F4");
                }
                else if (profile.AccountCurrency == "EUR")
                {
                    exchangeRate = instrumentProperties.RateToEUR.ToString("F4");
                }
                else if (profile.AccountCurrency == "GBP")
                {
                    exchangeRate = instrumentProperties.RateToGBP.ToString("F4");
                }
                else if (profile.AccountCurrency == "JPY")
                {
                    exchangeRate = instrumentProperties.RateToJPY.ToString("F4");
                }
            }
            string initialAccount;
            // When profile info is not kept in currency the row reads "0 points" whatever
            // InitialAccount holds; otherwise it is the invariant-culture number and currency, for
            // example "10000 USD".
            if (!profile.IsInfoInCurrency)
            {
                initialAccount = "0 " + this.translationManager.T("Statistics", "points");
            }
            else
            {
                initialAccount = profile.InitialAccount.ToString(CultureInfo.InvariantCulture) + " " + profile.AccountCurrency;
            }
            // Requiring a non-null set with at least one bar also guards the Time.First() call
            // below, which would throw on an empty sequence.
            bool hasData = (dataSet != null && dataSet.Bars > 0);
            List<InfoRecord> list = new List<InfoRecord>();
            InfoRecord item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Profile name"),
                Value = profile.ProfileName
            };
            list.Add(item);
            // The name shown is the strategy name passed through utils.Ellipsis with 20 as its
            // limit argument.
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Data source name"),
                Value = source
            };
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Strategy name"),
                Value = this.utils.Ellipsis(strategyName, 20)
            };
            list.Add(item);
            // The chart label joins the symbol, a space and the period enum's name.
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Chart"),
                Value = string.Concat(new string[]
                {
                    symbol,
                    " ",
                    dataId.Period.ToString()
                })
            };
            list.Add(item);
            // This row and the two time rows show the data's values when hasData holds, and
            // otherwise show Unknown with a Bad flag; times use the yyyy-MM-dd HH:mm format.
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Data bars")
            };
            if (hasData)
            {
                item.Value = dataSet.Bars.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                item.Value = this.translationManager.T("Statistics", "Unknown");
            }
            item.Flag = (hasData ? InfoRecordFlag.Normal : InfoRecordFlag.Bad);
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Time of updating")
            };
            if (hasData)
            {
                item.Value = dataSet.Updated.ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                item.Value = this.translationManager.T("Statistics", "Unknown");
            }
            item.Flag = (hasData ? InfoRecordFlag.Normal : InfoRecordFlag.Bad);
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Time of beginning")
            };
            // The beginning time is the first entry of the data's Time sequence.
            if (hasData)
            {
                item.Value = dataSet.Time.First().ToString("yyyy-MM-dd HH:mm");
            }
            else
            {
                item.Value = this.translationManager.T("Statistics", "Unknown");
            }
            item.Flag = (hasData ? InfoRecordFlag.Normal : InfoRecordFlag.Bad);
            list.Add(item);
            // Spread and the four rows after it are instrument values shown with two decimals; an
            // unknown symbol turns each into Unknown with a Bad flag.
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Spread")
            };
            string value;
            if (isSymbol)
            {
                value = instrumentProperties.Spread.ToString("F2") + " " + this.translationManager.T("Statistics", "points");
            }
            else
            {
                value = this.translationManager.T("Statistics", "Unknown");
            }
            item.Value = value;
            item.Flag = (isSymbol ? InfoRecordFlag.Normal : InfoRecordFlag.Bad);
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Swap long")
            };
            string value2;
            if (isSymbol)
            {
                // The unit text is looked up by the lowercased name of the SwapType enum value, so
                // each swap type needs a matching translation key.
                value2 = instrumentProperties.SwapLong.ToString("F2") + " " + this.translationManager.T("Statistics", instrumentProperties.SwapType.ToString().ToLower());
            }
            else
            {
                value2 = this.translationManager.T("Statistics", "Unknown");
            }
            item.Value = value2;
            item.Flag = (isSymbol ? InfoRecordFlag.Normal : InfoRecordFlag.Bad);
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Swap short")
            };
            // Uses the same SwapType unit key as the swap long row.
            string value3;
            if (isSymbol)
            {
                value3 = instrumentProperties.SwapShort.ToString("F2") + " " + this.translationManager.T("Statistics", instrumentProperties.SwapType.ToString().ToLower());
            }
            else
            {
                value3 = this.translationManager.T("Statistics", "Unknown");
            }
            item.Value = value3;
            item.Flag = (isSymbol ? InfoRecordFlag.Normal : InfoRecordFlag.Bad);
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Commission")
            };
            string value4;
            if (isSymbol)
            {
                // As with swaps, the unit text comes from the lowercased CommissionType name used
                // as a translation key.
                value4 = instrumentProperties.Commission.ToString("F2") + " " + this.translationManager.T("Statistics", instrumentProperties.CommissionType.ToString().ToLower());
            }
            else
            {
                value4 = this.translationManager.T("Statistics", "Unknown");
            }
            item.Value = value4;
            item.Flag = (isSymbol ? InfoRecordFlag.Normal : InfoRecordFlag.Bad);
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Slippage")
            };
            string value5;
            if (isSymbol)
            {
                value5 = instrumentProperties.Slippage.ToString("F2") + " " + this.translationManager.T("Statistics", "points");
            }
            else
            {
                value5 = this.translationManager.T("Statistics", "Unknown");
            }
            item.Value = value5;
            item.Flag = (isSymbol ? InfoRecordFlag.Normal : InfoRecordFlag.Bad);
            list.Add(item);
            // The shown value is the translation of the interpolation method's enum name.
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Interpolation method"),
                Value = this.translationManager.T("Statistics", interpolationMethod.ToString())
            };
            // Any interpolation method other than Pessimistic is flagged red, even though its value is
            // still shown.
            item.Flag = ((interpolationMethod == InterpolationMethod.Pessimistic) ? InfoRecordFlag.Normal : InfoRecordFlag.Bad);
            list.Add(item);
            // The initial account, leverage, exchange rate, auto scan and margin call rows set no
            // Flag here.
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Initial Account"),
                Value = initialAccount
            };
            list.Add(item);
            // Leverage is written with the invariant culture.
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Leverage"),
                Value = profile.Leverage.ToString(CultureInfo.InvariantCulture)
            };
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Account exchange rate"),
                Value = exchangeRate
            };
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Auto scan")
            };
            // Auto scan and Trade until Margin Call show only Switched on or Switched off from the
            // profile's booleans.
            string value6;
            if (!profile.Autoscan)
            {
                value6 = this.translationManager.T("Statistics", "Switched off");
            }
            else
            {
                value6 = this.translationManager.T("Statistics", "Switched on");
            }
            item.Value = value6;
            list.Add(item);
            item = new InfoRecord
            {
                Name = this.translationManager.T("Statistics", "Trade until Margin Call")
            };
            string value7;
            if (!profile.TradeUntilMarginCall)
            {
                value7 = this.translationManager.T("Statistics", "Switched off");
            }
            else
            {
                value7 = this.translationManager.T("Statistics", "Switched on");
            }
            item.Value = value7;
            list.Add(item);
            // Returns a new array, so callers do not share the list built here.
            return list.ToArray();
        }

        /// <summary>
        /// Returns null for an unknown strategy, a missing data set, a missing stats buffer, or
        /// data with fewer bars than the buffer's FirstBar. Otherwise it fills a StrategyFileStats
        /// from freshly computed statistics.
        /// </summary>
        public StrategyFileStats GetStrategyFileStats(string strategyName)
        {
            if (!this.strategyHolder.IsStrategy(strategyName))
            {
                return null;
            }
            string profileName = this.strategyHolder.StrategyProfileName(strategyName);
            DataId dataId = this.strategyHolder.StrategyDataId(strategyName);
            IProfile profile = this.profileManager.GetProfile(profileName);
            IStatsBuffer statsBuffer = this.backtestManager.GetStatsBuffer(strategyName);
            IDataSet data = this.dataHolder.GetData(dataId);
            // The data null test comes first so data.Bars is never read on null.
            if (data == null || statsBuffer == null || data.Bars < statsBuffer.FirstBar)
            {
                return null;
            }
            // Market stats are computed from the data set on each call; the single-argument
            // GetInputParameters call below fetches the same data again through the data holder.
            InfoRecord[] marketStats = data.CalculateStats().GetInfoRecords(this.translationManager);
            InfoRecord[] accountStats = this.backtestManager.GetAccountStatsInfoRecords(strategyName);
            InfoRecord[] inputParameters = this.GetInputParameters(strategyName);
            StrategyFileStats strategyFileStats = new StrategyFileStats();
            strategyFileStats.AccountCurrency = profile.AccountCurrency;
            // The net balance is read at the last bar index, Bars - 1; with 5000 bars that is
            // index 4999.
            strategyFileStats.NetMoneyBalance = statsBuffer.MoneyBalance(data.Bars - 1);
            strategyFileStats.MoneyProfitPerDay = statsBuffer.MoneyProfitPerDay;
            strategyFileStats.WinLossRatio = statsBuffer.WinLossRatio;
            // Each Param array is paired with a Value array of the same length, so index i in both
            // comes from the same record.
            strategyFileStats.MarketStatsParam = new string[marketStats.Length];
            strategyFileStats.MarketStatsValue = new string[marketStats.Length];
            strategyFileStats.AccountStatsParam = new string[accountStats.Length];
            strategyFileStats.AccountStatsValue = new string[accountStats.Length];
            strategyFileStats.InputParamsParam = new string[inputParameters.Length];
            strategyFileStats.InputParamsValue = new string[inputParameters.Length];
            // Copies each market record's name and value into the paired arrays at the same index.
            for (int i = 0; i < marketStats.Length; i++)
            {
                InfoRecord infoRecord = marketStats[i];
                strategyFileStats.MarketStatsParam[i] = infoRecord.Name;
                strategyFileStats.MarketStatsValue[i] = infoRecord.Value;
            }
            for (int i = 0; i < accountStats.Length; i++)
            {
                InfoRecord infoRecord2 = accountStats[i];
                strategyFileStats.AccountStatsParam[i] = infoRecord2.Name;
                strategyFileStats.AccountStatsValue[i] = infoRecord2.Value;
            }
            for (int i = 0; i < inputParameters.Length; i++)
            {
                InfoRecord infoRecord3 = inputParameters[i];
                strategyFileStats.InputParamsParam[i] = infoRecord3.Name;
                strategyFileStats.InputParamsValue[i] = infoRecord3.Value;
            }
            // The curve start comes from the strategy holder's first bar, not from
            // statsBuffer.FirstBar used in the earlier check. With 5000 bars and first bar 40,
            // points is 4960, covering bar indices 40 through 4999.
            int firstBar = this.strategyHolder.StrategyFirstBar(strategyName);
            int points = data.Bars - firstBar;
            double[] balance = new double[points];
            double[] equity = new double[points];
            // Both curves are read from the stats buffer at the same bar indices, so position i in
            // balance and equity refers to the same bar.
            for (int i = 0; i < points; i++)
            {
                balance[i] = statsBuffer.MoneyBalance(i + firstBar);
                equity[i] = statsBuffer.MoneyEquity(i + firstBar);
            }
            // Both curves are scaled to the same count, keeping them aligned: 4960 points become
            // 600, and the result is then turned into strings.
            int scaledPoints = Math.Min(MaxChartPoints, points);
            strategyFileStats.BalanceList = this.arrayHelper.ArrayToStringArray(this.arrayHelper.GetScaledArray(balance, scaledPoints));
            strategyFileStats.EquityList = this.arrayHelper.ArrayToStringArray(this.arrayHelper.GetScaledArray(equity, scaledPoints));
            return strategyFileStats;
        }
    }
}
