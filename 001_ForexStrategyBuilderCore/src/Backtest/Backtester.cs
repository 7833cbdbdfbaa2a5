/*
 * Simulates trading a calculated strategy over a data set bar by bar and records every order and
 * position state it produces. Calculate resets all per-run arrays and counters and reads the
 * strategy's logical groups and special exit slots. Then, for each bar, it carries the open
 * position forward, runs opening-time exits and entries, intrabar stops and limits, and
 * closing-time exits, entries, trailing and margin checks, and finally stores the bar's balance
 * and equity. Orders and position states live in per-bar Session lists, and two coordinate lists
 * map their running numbers back to bar and index. The open position and running balances are
 * fields shared by all these steps, so their order within a bar matters. CalculateTotals then
 * derives extremes, drawdowns and per-day figures from the stored arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core.Backtest
{
    /// <summary>
    /// Walks the bars of a data set session by session and trades the strategy's calculated slots
    /// on them, with the same component rules as the live trader: entries at bar opening or
    /// closing from the opening slot and filters, exits at bar closing from the closing slot and
    /// filters, and protective stops (closing slot stops, permanent stop loss and take profit,
    /// break even, margin call) inside the bar. Chart prices are bids: longs buy at bid plus
    /// spread. Points are price steps times lots.
    /// </summary>
    public class Backtester : IBacktester
    {
        /// <summary>
        /// Tolerance for price, lot and money comparisons, so rounding noise neither triggers nor
        /// blocks stops, filters and win or loss counts.
        /// </summary>
        private const double Epsilon = 0.000001;

        /// <summary>
        /// Used by the Monte Carlo options and the Random interpolation method. It is created
        /// unseeded, so such runs differ from one another.
        /// </summary>
        private readonly Random random = new Random();
        /// <summary>
        /// Bar and index within that bar's session of each recorded position state, indexed by its
        /// running position number; ordCoordinates does the same for orders.
        /// </summary>
        private readonly List<PositionCoordinates> posCoordinates = new List<PositionCoordinates>();
        private readonly List<OrderCoordinates> ordCoordinates = new List<OrderCoordinates>();

        /// <summary>
        /// Null unless set from outside. Every Monte Carlo check tests for null first, so a plain
        /// run has no randomness except the Random interpolation method.
        /// </summary>
        private MonteCarloSettings monteCarlo;
        private IInstrumentProperties props;
        private Session[] session;
        /// <summary>
        /// Per-bar balance and equity in points and in money, filled by SetBarAccount. Bars before
        /// the first tested bar keep points at 0 and money at the initial account.
        /// </summary>
        private double[] balance, equity, moneyBalance, moneyEquity;
        private double[] longBalance, shortBalance, longMoneyBalance, shortMoneyBalance;
        private List<string> openingGroups, closingGroups;
        private bool isGroups;
        /// <summary>
        /// Bar count of the first N Bars Exit slot; 0 when there is none.
        /// </summary>
        private int nBarsExit;
        /// <summary>
        /// Chosen option text of an Enter Once slot; null when there is none.
        /// </summary>
        private string enterOnce;

        // The open position
        private PosDirection posDir;
        /// <summary>
        /// posPrice is the lot-weighted average entry fill. posSL and posTP are absolute price
        /// levels, with 0 meaning not set.
        /// </summary>
        private double posLots, posPrice, lastEntryPrice, posSL, posTP;
        /// <summary>
        /// openingBar is the bar of the first entry of the current position. consecutiveLosses
        /// counts losing trades in a row for martingale sizing.
        /// </summary>
        private int openingBar, consecutiveLosses;
        private DateTime lastEntryTime;
        /// <summary>
        /// Cleared by a margin call; after that, bars only carry the account forward.
        /// </summary>
        private bool isTrading;

        // Running account
        private double curBalance, curMoneyBalance, curLongBalance, curShortBalance;
        /// <summary>
        /// Money balances start at the initial account and point balances at 0; Realize books
        /// trades into them and ChargeMoney deducts costs.
        /// </summary>
        private double curLongMoneyBalance, curShortMoneyBalance;
        private int winningTrades, losingTrades;

        public MonteCarloSettings MonteCarloSettings
        {
            set { monteCarlo = value; }
        }

        public IDataSet DataSet { get; private set; }
        public IIntrabarDataSet IntrabarDataSet { get; private set; }
        public ITickDataSet TickDataSet { get; private set; }
        public IProfile Profile { get; private set; }
        public IStrategy Strategy { get; private set; }

        public Session[] Session
        {
            get { return session; }
        }

        public bool IsScanPerformed { get; private set; }
        public int MarginCallBar { get; private set; }
        public int PositionsTotal { get { return posCoordinates.Count; } }
        public int SentOrders { get { return ordCoordinates.Count; } }
        public int TestedDays { get; private set; }
        public int TotalTrades { get; private set; }
        public int MaxEquity { get; private set; }
        public int MinEquity { get; private set; }
        public int NetBalance { get; private set; }
        public int MinBalance { get; private set; }
        public int MaxBalance { get; private set; }
        public double MaxMoneyEquity { get; private set; }
        public double MinMoneyEquity { get; private set; }
        public double MinMoneyBalance { get; private set; }
        public double MaxMoneyDrawdown { get; private set; }
        public double NetMoneyBalance { get; private set; }
        public double GrossMoneyProfit { get; private set; }
        public double GrossMoneyLoss { get; private set; }
        public double WinLossRatio { get; private set; }
        public double[] LongBalance { get { return longBalance; } }
        public double[] ShortBalance { get { return shortBalance; } }
        public double[] LongMoneyBalance { get { return longMoneyBalance; } }
        public double[] ShortMoneyBalance { get { return shortMoneyBalance; } }
        public double MaxMoneyBalance { get; private set; }
        public double MaxMoneyEquityDrawdown { get; private set; }
        public int ProfitPerDay { get; private set; }
        public double MoneyProfitPerDay { get; private set; }
        public int MaxEquityDrawdown { get; private set; }
        public int MaxDrawdown { get; private set; }
        public double EquityPercentDrawdown { get; private set; }
        public double MoneyEquityPercentDrawdown { get; private set; }

        /// <summary> Winning trades, for the statistics </summary>
        public int WinningTrades { get { return winningTrades; } }

        /// <summary> Losing trades, for the statistics </summary>
        public int LosingTrades { get { return losingTrades; } }

        public void Calculate(IDataSet dataSet, IIntrabarDataSet intrabarDataSet, ITickDataSet tickDataSet,
            IProfile profile, IStrategy strategy)
        {
            DataSet = dataSet;
            // Shorter periods and ticks improve the back-test only when the profile says so.
            IntrabarDataSet = profile.Autoscan ? intrabarDataSet : null;
            TickDataSet = profile.Autoscan ? tickDataSet : null;
            Profile = profile;
            Strategy = strategy;
            props = dataSet.Properties;

            int bars = dataSet.Bars;
            session = new Session[bars];
            balance = new double[bars];
            equity = new double[bars];
            moneyBalance = new double[bars];
            moneyEquity = new double[bars];
            longBalance = new double[bars];
            shortBalance = new double[bars];
            longMoneyBalance = new double[bars];
            shortMoneyBalance = new double[bars];
            // Money arrays are prefilled with the initial account, so bars before the test start
            // show it rather than 0.
            for (int bar = 0; bar < bars; bar++)
            {
                session[bar] = new Session();
                moneyBalance[bar] = moneyEquity[bar] = profile.InitialAccount;
                longMoneyBalance[bar] = shortMoneyBalance[bar] = profile.InitialAccount;
            }
            // Everything from a previous run is reset here, so one instance can be reused for
            // repeated runs, for example by Monte Carlo.
            posCoordinates.Clear();
            ordCoordinates.Clear();
            posDir = PosDirection.None;
            posLots = posPrice = posSL = posTP = 0;
            consecutiveLosses = winningTrades = losingTrades = 0;
            lastEntryTime = DateTime.MinValue;
            curBalance = curLongBalance = curShortBalance = 0;
            curMoneyBalance = curLongMoneyBalance = curShortMoneyBalance = profile.InitialAccount;
            MarginCallBar = 0;
            GrossMoneyProfit = GrossMoneyLoss = 0;
            isTrading = true;
            // Tells whether finer data is available to resolve bars where both the stop and the
            // limit are touched.
            IsScanPerformed = (IntrabarDataSet != null && IntrabarDataSet.IsIntraBarData) ||
                              (TickDataSet != null && TickDataSet.IsTickData);
            // Must run before the bar loop, because the entry and exit checks read the groups and
            // special slot settings it sets.
            PrepareLogic();

            // At least bar 1, because TransferPosition compares each bar's date with the previous
            // bar's.
            int firstBar = Math.Max(strategy.FirstBar, 1);
            if (monteCarlo != null && monteCarlo.RandomizeFirstBar && bars > firstBar)
                firstBar += random.Next(Math.Max(1, (bars - firstBar) / 10));

            for (int bar = firstBar; bar < bars; bar++)
            {
                // Order within a bar: carry the position and charge rollover, run opening-time gap
                // exits and signals, check stops and limits inside the bar, then run closing-time
                // signals, trailing and the margin check. The account is stored last so it
                // reflects the bar's close.
                TransferPosition(bar);
                if (isTrading)
                {
                    OpeningTime(bar);
                    IntrabarProtections(bar);
                    ClosingTime(bar);
                }
                // Runs even after a margin call, so the balance arrays stay filled to the last
                // bar.
                SetBarAccount(bar);
            }

            // Totals start from the possibly shifted first bar.
            CalculateTotals(firstBar);
        }

        public int Positions(int bar)
        {
            return session[bar].Positions.Count;
        }

        public PosDirection PosDir(int bar, int pos)
        {
            return session[bar].Positions[pos].PosDir;
        }

        public int PosOrdNumb(int bar, int pos)
        {
            return session[bar].Positions[pos].PosOrdNumb;
        }

        public double PosProfitLoss(int bar, int pos)
        {
            return session[bar].Positions[pos].PosProfitLoss;
        }

        public double PosMoneyProfitLoss(int bar, int pos)
        {
            return session[bar].Positions[pos].PosMoneyProfitLoss;
        }

        public Transaction PosTransaction(int bar, int pos)
        {
            return session[bar].Positions[pos].PosTransaction;
        }

        /// <summary>
        /// Point balance rounded to the nearest whole point; the money methods return the stored
        /// value unrounded.
        /// </summary>
        public int Balance(int bar)
        {
            return (int) Math.Round(balance[bar]);
        }

        public int Equity(int bar)
        {
            return (int) Math.Round(equity[bar]);
        }

        public double MoneyBalance(int bar)
        {
            return moneyBalance[bar];
        }

        public double MoneyEquity(int bar)
        {
            return moneyEquity[bar];
        }

        /// <summary>
        /// A running position number maps through its coordinates to the state object held in that
        /// bar's session.
        /// </summary>
        public Position PosFromNumb(int posNumber)
        {
            PositionCoordinates coord = posCoordinates[posNumber];
            return session[coord.Bar].Positions[coord.Pos];
        }

        public Order OrdFromNumb(int ordNumber)
        {
            OrderCoordinates coord = ordCoordinates[ordNumber];
            return session[coord.Bar].Orders[coord.Ord];
        }

        public Session[] GetAllSessionsCopy()
        {
            // Returns a new array of each session's GetClone result rather than the live array.
            return session.Select(s => s.GetClone()).ToArray();
        }

        public PositionCoordinates[] GetPosCoordinateCopy()
        {
            // ToArray gives a new array, so the stored coordinate list cannot be changed through
            // it.
            return posCoordinates.ToArray();
        }

        public OrderCoordinates[] GetOrdCoordinateCopy()
        {
            return ordCoordinates.ToArray();
        }

        #region Strategy logic

        private void PrepareLogic()
        {
            isGroups = Strategy.IsUsingLogicalGroups;
            openingGroups = new List<string>();
            // Opening filter slots are those between the opening slot at 0 and the closing slot.
            // Each distinct group name other than "All" becomes one group, and with none a single
            // "All" group remains.
            for (int i = 1; i < Strategy.CloseSlotNumber; i++)
            {
                string group = Strategy.Slot[i].LogicalGroup;
                if (!openingGroups.Contains(group) && group != "All")
                    openingGroups.Add(group);
            }
            if (openingGroups.Count == 0)
                openingGroups.Add("All");
            closingGroups = new List<string>();
            // Closing filter slots follow the closing slot; their shared group name is the
            // lower-case "all", which IsFilterExit matches in the same case.
            for (int i = Strategy.CloseSlotNumber + 1; i < Strategy.Slots; i++)
            {
                string group = Strategy.Slot[i].LogicalGroup;
                if (!closingGroups.Contains(group) && group != "all")
                    closingGroups.Add(group);
            }
            if (closingGroups.Count == 0)
                closingGroups.Add("all");

            nBarsExit = 0;
            enterOnce = null;
            // Only the first N Bars Exit slot sets the bar count, while a later Enter Once slot
            // overrides an earlier one.
            foreach (IIndicatorSlot slot in Strategy.Slot)
            {
                if (slot.IndicatorName == "N Bars Exit" && nBarsExit == 0)
                    nBarsExit = (int) slot.IndParam.NumParam[0].Value;
                if (slot.IndicatorName == "Enter Once")
                    enterOnce = slot.IndParam.ListParam[0].Text;
            }
        }

        private ExecutionTime SlotExecution(IIndicatorSlot slot)
        {
            // A slot without parameters is treated as executing at bar closing.
            return slot.IndParam == null ? ExecutionTime.AtBarClosing : slot.IndParam.ExecutionTime;
        }

        /// <summary> Entry signal of the bar: +1 long, -1 short, 0 none or both. </summary>
        private int EntrySignal(int bar, out double price)
        {
            // Reads the opening slot's long and short entry prices for the bar. A combined price
            // component sets both, and a later component overwrites an earlier one.
            double valueLong = 0, valueShort = 0;
            foreach (IndicatorComp component in Strategy.OpenSlot.Component)
            {
                if (component.DataType == IndComponentType.OpenLongPrice)
                    valueLong = component.Value[bar];
                else if (component.DataType == IndComponentType.OpenShortPrice)
                    valueShort = component.Value[bar];
                else if (component.DataType == IndComponentType.OpenPrice ||
                         component.DataType == IndComponentType.OpenClosePrice)
                    valueLong = valueShort = component.Value[bar];
            }
            price = 0;
            // The Enter Once limit blocks both directions, and the price then stays 0.
            if (!IsEntryAllowedOnce(bar))
                return 0;

            // With logical groups, an entry needs the filters of one group (and those of "All").
            bool openLong = false, openShort = false;
            // Without groups a single pass checks every opening filter. With groups each group
            // gets its own pass, and a direction opens if any one group allows it.
            foreach (string group in isGroups ? openingGroups : new List<string> {"All"})
            {
                // A direction starts allowed only if its entry price exceeds one point, so a zero
                // price never opens.
                bool groupLong = valueLong > props.Point, groupShort = valueShort > props.Point;
                GroupTreatment(bar, group, valueLong, valueShort, ref groupLong, ref groupShort);
                openLong = openLong || groupLong;
                openShort = openShort || groupShort;
            }

            // Both allowed or neither gives no entry; for example, one group allowing only long
            // and another only short gives 0.
            if (openLong == openShort)
                return 0;
            price = openLong ? valueLong : valueShort;
            return openLong ? 1 : -1;
        }

        private void GroupTreatment(int bar, string group, double valueLong, double valueShort,
            ref bool allowLong, ref bool allowShort)
        {
            // Slot 0 and the closing slot are checked in every pass; an opening filter is checked
            // only if it belongs to this group or to "All".
            for (int i = 0; i <= Strategy.CloseSlotNumber; i++)
            {
                IIndicatorSlot slot = Strategy.Slot[i];
                if (isGroups && i > 0 && i < Strategy.CloseSlotNumber && slot.LogicalGroup != group &&
                    slot.LogicalGroup != "All")
                    continue;
                foreach (IndicatorComp component in slot.Component)
                {
                    // Price-independent components are yes or no signals: a value under 0.5
                    // forbids that direction for the bar.
                    if (component.PosPriceDependence == PositionPriceDependence.None)
                    {
                        if (component.DataType == IndComponentType.AllowOpenLong && component.Value[bar] < 0.5)
                            allowLong = false;
                        if (component.DataType == IndComponentType.AllowOpenShort && component.Value[bar] < 0.5)
                            allowShort = false;
                        continue;
                    }
                    // Price-dependent components compare the entry price with the indicator value,
                    // taken from the previous bar when the slot asks for it; bar 0 clamps to
                    // itself.
                    int shift = slot.UsePreviousBarValue ? 1 : 0;
                    double value = component.Value[Math.Max(bar - shift, 0)];
                    switch (component.PosPriceDependence)
                    {
                        case PositionPriceDependence.PriceBuyHigher:
                            allowLong = allowLong && valueLong > value + Epsilon;
                            break;
                        case PositionPriceDependence.PriceBuyLower:
                            allowLong = allowLong && valueLong < value - Epsilon;
                            break;
                        case PositionPriceDependence.PriceSellHigher:
                            allowShort = allowShort && valueShort > value + Epsilon;
                            break;
                        case PositionPriceDependence.PriceSellLower:
                            allowShort = allowShort && valueShort < value - Epsilon;
                            break;
                        // For example, with a level of 1.2000, a long at 1.2010 passes buy-higher
                        // and a short at 1.1990 passes sell-lower. A price equal to the level
                        // fails both because of Epsilon.
                        case PositionPriceDependence.BuyHigherSellLower:
                            allowLong = allowLong && valueLong > value + Epsilon;
                            allowShort = allowShort && valueShort < value - Epsilon;
                            break;
                        case PositionPriceDependence.BuyLowerSellHigher:
                            allowLong = allowLong && valueLong < value - Epsilon;
                            allowShort = allowShort && valueShort > value + Epsilon;
                            break;
                    }
                }
            }
        }

        private bool IsEntryAllowedOnce(int bar)
        {
            DateTime time = DataSet.Time[bar];
            // With no Enter Once slot every bar allows entries. lastEntryTime starts at
            // DateTime.MinValue, so before the first entry each rule passes for ordinary data
            // dates.
            switch (enterOnce)
            {
                case "Enter no more than once a bar":
                    return time != lastEntryTime;
                case "Enter no more than once a day":
                    return time.Date != lastEntryTime.Date;
                case "Enter no more than once a week":
                    // The week rule passes once seven days have passed, or earlier when the day of
                    // the week wraps back; for example, an entry on Thursday allows the next one
                    // on the following Monday.
                    return time >= lastEntryTime.AddDays(7) || time.DayOfWeek < lastEntryTime.DayOfWeek;
                case "Enter no more than once a month":
                    // Either the month or the year must differ from the last entry's.
                    return time.Month != lastEntryTime.Month || time.Year != lastEntryTime.Year;
                default:
                    return true;
            }
        }

        /// <summary> Exit price of the closing slot for the position, 0 for none. </summary>
        private double ExitPrice(int bar)
        {
            // As with entries, a later component overwrites an earlier one. The price for the
            // position's direction counts only above one point; otherwise 0 means the closing slot
            // gives no exit price.
            double closeLong = 0, closeShort = 0;
            foreach (IndicatorComp component in Strategy.CloseSlot.Component)
            {
                switch (component.DataType)
                {
                    case IndComponentType.CloseLongPrice:
                        closeLong = component.Value[bar];
                        break;
                    case IndComponentType.CloseShortPrice:
                        closeShort = component.Value[bar];
                        break;
                    case IndComponentType.ClosePrice:
                    case IndComponentType.OpenClosePrice:
                        closeLong = closeShort = component.Value[bar];
                        break;
                }
            }
            double price = posDir == PosDirection.Long ? closeLong : closeShort;
            return price > props.Point ? price : 0;
        }

        /// <summary> Whether the closing filters close the position at this bar. </summary>
        private bool IsFilterExit(int bar)
        {
            // With no closing filters the closing slot alone decides, so the filters always agree.
            if (Strategy.CloseFilters == 0)
                return true;
            // The N Bars Exit closes once the position has been open that many bars; for example,
            // a position opened on bar 100 with 5 bars exits on bar 105 or later.
            if (nBarsExit > 0 && bar - openingBar >= nBarsExit)
                return true;
            // Bit 1 closes longs, bit 2 closes shorts. Without groups any filter closes; with
            // groups, all the filters of one group must agree.
            int result = 0;
            foreach (string group in isGroups ? closingGroups : new List<string> {"all"})
            {
                // Within a group the bits are ANDed from 3, so every slot of the group must force
                // that direction; without groups they are ORed from 0. For example, group slots
                // giving 1 and 3 leave 1, which closes longs only. Group results are then ORed
                // across groups.
                int groupResult = isGroups ? 3 : 0;
                for (int m = Strategy.CloseSlotNumber + 1; m < Strategy.Slots; m++)
                {
                    IIndicatorSlot slot = Strategy.Slot[m];
                    if (!isGroups)
                        groupResult |= ForceCloseDirection(slot, bar);
                    else if (slot.LogicalGroup == group || slot.LogicalGroup == "all")
                        groupResult &= ForceCloseDirection(slot, bar);
                }
                result |= groupResult;
            }
            // Tests bit 1 for a long position and bit 2 for a short.
            return (result & (posDir == PosDirection.Long ? 1 : 2)) != 0;
        }

        private static int ForceCloseDirection(IIndicatorSlot slot, int bar)
        {
            int result = 0;
            foreach (IndicatorComp component in slot.Component)
            {
                // Components at or below Epsilon give no signal. ForceClose sets both bits, while
                // the one-sided types add their own bit.
                if (component.Value[bar] <= Epsilon) continue;
                if (component.DataType == IndComponentType.ForceClose) result = 3;
                else if (component.DataType == IndComponentType.ForceCloseLong) result |= 1;
                else if (component.DataType == IndComponentType.ForceCloseShort) result |= 2;
            }
            return result;
        }

        #endregion

        #region Bar processing

        private void TransferPosition(int bar)
        {
            // Only an open long or short is carried; None or Closed records nothing for the bar.
            if (posDir != PosDirection.Long && posDir != PosDirection.Short)
                return;
            // Rollover is charged when a position is carried into a new day.
            if (DataSet.Time[bar].Date != DataSet.Time[bar - 1].Date)
            {
                double swap = posDir == PosDirection.Long ? props.SwapLong : props.SwapShort;
                // Swap is priced like a commission, by the instrument's swap type, on the carried
                // lots at the average position price. Since ChargeMoney subtracts it, a negative
                // swap value credits the account.
                ChargeMoney(Charge(props.SwapType, swap, posLots, posPrice));
            }
            // A HOLD state with no order (-1) records the carried position on the new bar;
            // AddPosition values it at the bar's close.
            AddPosition(bar, Transaction.HOLD, posDir, posLots, -1, 0, 0);
        }

        private void OpeningTime(int bar)
        {
            // Passing the open as both the high and the low tests whether the bar already opened
            // beyond the stop or the limit.
            double open = DataSet.Open[bar];
            // A gap over a stop or a limit closes the position at the opening price.
            if (IsPosition() && (IsStopHit(posSL, open, open) || IsLimitHit(posTP, open, open)))
                ClosePosition(bar, open, "Gap");

            // A closing slot set to bar opening exits here at its own price when the filters
            // agree; other closing slots wait for ClosingTime.
            if (SlotExecution(Strategy.CloseSlot) == ExecutionTime.AtBarOpening && IsPosition())
            {
                double price = ExitPrice(bar);
                if (price > 0 && IsFilterExit(bar))
                    ClosePosition(bar, price, "Exit");
            }

            // Opening-time entries come after the opening-time exits, so a position closed at the
            // open can be replaced on the same bar.
            if (SlotExecution(Strategy.OpenSlot) == ExecutionTime.AtBarOpening)
            {
                double price;
                int signal = EntrySignal(bar, out price);
                if (signal != 0)
                    Entry(bar, signal, price);
            }
        }

        private void ClosingTime(int bar)
        {
            double close = DataSet.Close[bar];
            // Monte Carlo may close at the bar close with the given percent probability; for
            // example, 5 closes on draws 0 to 4 out of 0 to 99.
            if (IsPosition() && monteCarlo != null && monteCarlo.RandomlyClosePositions &&
                random.Next(100) < monteCarlo.ClosePositionsProbability)
                ClosePosition(bar, close, "Random close");

            if (IsPosition() && SlotExecution(Strategy.CloseSlot) != ExecutionTime.AtBarOpening)
            {
                double price = ExitPrice(bar);
                bool isPrice = price > 0;
                // With its own price, the slot exits when the filters agree. Without one, the
                // position closes at the bar close only if closing filters exist and signal,
                // because IsFilterExit returns true when there are none.
                bool isExit = isPrice ? IsFilterExit(bar) : Strategy.CloseFilters > 0 && IsFilterExit(bar);
                if (isExit)
                    ClosePosition(bar, isPrice ? price : close, "Exit");
            }

            // Closing-time entries come after the exits, so an exit and a new entry can both
            // happen on one bar.
            if (SlotExecution(Strategy.OpenSlot) != ExecutionTime.AtBarOpening)
            {
                double price;
                int signal = EntrySignal(bar, out price);
                if (signal != 0)
                    Entry(bar, signal, price);
            }

            // Trailing and break even move the stop only after all of this bar's trading, so the
            // new stop acts from the next bar on.
            if (IsPosition())
                TrailStops(bar);

            if (IsPosition() && Profile.TradeUntilMarginCall)
            {
                // Free margin is the balance plus open money profit, minus the margin of the open
                // lots at the close price; below zero, the position closes at the close and
                // trading stops.
                double freeMargin = curMoneyBalance + MoneyProfit(close) - RequiredMargin(posLots, close);
                if (freeMargin < 0)
                    MarginCall(bar, close);
            }
        }

        /// <summary> Closes the position at the price and stops trading. </summary>
        private void MarginCall(int bar, double price)
        {
            // The "Margin Call" note makes ClosePosition ignore Monte Carlo exit skipping.
            ClosePosition(bar, price, "Margin Call");
            MarginCallBar = bar;
            isTrading = false;
        }

        /// <summary>
        /// Protective stops inside the bar. When the stop and the limit both lie in the bar's range,
        /// intrabar or tick data decide which came first, else the interpolation method does and
        /// the bar is marked ambiguous.
        /// </summary>
        private void IntrabarProtections(int bar)
        {
            if (!IsPosition())
                return;
            double high = DataSet.High[bar], low = DataSet.Low[bar];
            bool stop = IsStopHit(posSL, high, low);
            bool limit = IsLimitHit(posTP, high, low);
            if (!stop && !limit)
                return;
            // When only one level is touched it wins. When both are, finer data decides, and only
            // if that fails is the bar marked ambiguous and the strategy's interpolation method
            // used.
            if (stop && limit)
            {
                int first = FirstHitByScan(bar);
                if (first == 0)
                {
                    session[bar].BacktestEval = BacktestEval.AMBIGUOUS_TRADE;
                    first = FirstHitByInterpolation(bar);
                }
                // -1 selects the stop and +1 the limit.
                stop = first < 0;
                limit = !stop;
            }
            // Stops and limits close at their level rather than at the bar's extreme;
            // ClosePosition then applies slippage and spread.
            if (stop)
                ClosePosition(bar, posSL, "Stop Loss");
            else
                ClosePosition(bar, posTP, "Take Profit");
        }

        /// <summary> -1 stop first, +1 limit first, 0 unknown </summary>
        private int FirstHitByScan(int bar)
        {
            IEnumerable<double[]> path = null;
            // Ticks take precedence over intrabar bars. Each tick becomes a range whose high and
            // low are the tick itself, and each intrabar bar supplies its high and low, up to the
            // stored count.
            if (TickDataSet != null && TickDataSet.IsTickData && TickDataSet.TickData[bar] != null)
                path = TickDataSet.TickData[bar].Select(tick => new[] {tick, tick});
            else if (IntrabarDataSet != null && IntrabarDataSet.IsIntraBarData &&
                     IntrabarDataSet.IntraBarData[bar] != null)
                path = IntrabarDataSet.IntraBarData[bar].Take(IntrabarDataSet.IntraBarBars[bar])
                    .Select(b => new[] {b.High, b.Low});
            if (path == null)
                return 0;
            // Walks the pieces in time order: the first piece touching only one level decides. A
            // piece touching both is itself ambiguous and gives 0, as does a path that touches
            // neither.
            foreach (double[] range in path)
            {
                bool stop = IsStopHit(posSL, range[0], range[1]);
                bool limit = IsLimitHit(posTP, range[0], range[1]);
                if (stop != limit)
                    return stop ? -1 : 1;
                if (stop)
                    return 0;
            }
            return 0;
        }

        private int FirstHitByInterpolation(int bar)
        {
            double open = DataSet.Open[bar];
            // Optimistic assumes the limit, Nearest the level closer to the open, and Shortest
            // that price visits the nearer extreme first. Random flips a coin, and any other
            // method assumes the stop.
            switch (Strategy.InterpolationMethod)
            {
                case InterpolationMethod.Optimistic:
                    return 1;
                case InterpolationMethod.Nearest:
                    // For example, a long with stop 1.1980 and limit 1.2050 that opens at 1.2000
                    // is 0.0020 from the stop and 0.0050 from the limit, so the stop comes first.
                    return Math.Abs(open - posSL) < Math.Abs(open - posTP) ? -1 : 1;
                case InterpolationMethod.Shortest:
                    bool highFirst = DataSet.High[bar] - open < open - DataSet.Low[bar];
                    // When the high is nearer the open it comes first, which is the limit for a
                    // long and the stop for a short.
                    return highFirst == (posDir == PosDirection.Long) ? 1 : -1;
                case InterpolationMethod.Random:
                    return random.Next(2) == 0 ? -1 : 1;
                default:
                    return -1;
            }
        }

        private bool IsPosition()
        {
            return posDir == PosDirection.Long || posDir == PosDirection.Short;
        }

        private bool IsStopHit(double stop, double high, double low)
        {
            // A level of zero or less means no stop.
            if (stop <= 0 || !IsPosition())
                return false;
            // Chart prices are bids. A long's stop, a sell at the bid, triggers when the low
            // reaches it; a short's stop, a buy at the ask, triggers when the high plus spread
            // reaches it. Epsilon lets exact touches count.
            return posDir == PosDirection.Long ? low <= stop + Epsilon : high + Spread() >= stop - Epsilon;
        }

        private bool IsLimitHit(double limit, double high, double low)
        {
            if (limit <= 0 || !IsPosition())
                return false;
            // A long's limit triggers when the high reaches it, and a short's when the low plus
            // spread falls to it.
            return posDir == PosDirection.Long ? high >= limit - Epsilon : low + Spread() <= limit + Epsilon;
        }

        private void TrailStops(int bar)
        {
            string name = Strategy.CloseSlot.IndicatorName;
            double close = DataSet.Close[bar];
            // Break even, below, only lifts a long's stop (or lowers a short's) to the average
            // position price, and only when the stop is missing or still on the losing side of it.
            int sign = posDir == PosDirection.Long ? 1 : -1;
            // The trailing distance in points is the slot's first parameter, and the stop moves
            // only in the position's favour. For example, a long with stop 1.1950, close 1.2030
            // and a 50 point trail on a 0.0001 point moves the stop to 1.1980.
            if (name == "Trailing Stop" || name == "Trailing Stop Limit")
            {
                double trail = close - sign * Strategy.CloseSlot.IndParam.NumParam[0].Value * props.Point;
                if (sign * (trail - posSL) > 0)
                    posSL = trail;
            }
            // Break even moves the stop to the position price once the profit reaches the level.
            if (Strategy.UseBreakEven && sign * (close - posPrice) >= Strategy.BreakEven * props.Point &&
                (posSL <= 0 || sign * (posPrice - posSL) > 0))
                posSL = posPrice;
        }

        private void SetProtections(double price)
        {
            int sign = posDir == PosDirection.Long ? 1 : -1;
            IIndicatorSlot closeSlot = Strategy.CloseSlot;
            // double.MaxValue marks a distance as not given by the closing slot.
            double sl = double.MaxValue, tp = double.MaxValue;
            switch (closeSlot.IndicatorName)
            {
                case "Stop Loss":
                case "Stop Limit":
                case "Trailing Stop":
                case "Trailing Stop Limit":
                    sl = closeSlot.IndParam.NumParam[0].Value;
                    break;
                case "Account Percent Stop":
                    // Turns a percent of the money balance into a point distance using the money
                    // value of one point for the open lots. For example, balance 10000, 2 % and 10
                    // money per point give a 20 point stop.
                    double moneyPerPoint = MoneyProfit(posPrice + sign * props.Point) - MoneyProfit(posPrice);
                    sl = Math.Abs(moneyPerPoint) > Epsilon
                        ? curMoneyBalance * closeSlot.IndParam.NumParam[0].Value / 100 / Math.Abs(moneyPerPoint)
                        : double.MaxValue;
                    break;
            }
            // Take Profit uses the first parameter, while the two stop-limit slots use their
            // second.
            if (closeSlot.IndicatorName == "Take Profit")
                tp = closeSlot.IndParam.NumParam[0].Value;
            else if (closeSlot.IndicatorName == "Stop Limit" || closeSlot.IndicatorName == "Trailing Stop Limit")
                tp = closeSlot.IndParam.NumParam[1].Value;

            // "All" measures the permanent protections from the position price, "Absolute" from
            // the last entry.
            double slBase = Strategy.PermanentSLType == PermanentProtectionType.Absolute ? price : posPrice;
            double tpBase = Strategy.PermanentTPType == PermanentProtectionType.Absolute ? price : posPrice;
            // Closing slot distances are measured from the average position price; for example, a
            // long at 1.2000 with a 30 point stop on a 0.0001 point gets 1.1970.
            posSL = sl < double.MaxValue ? posPrice - sign * sl * props.Point : 0;
            posTP = tp < double.MaxValue ? posPrice + sign * tp * props.Point : 0;
            if (Strategy.UsePermanentSL)
            {
                double permanent = slBase - sign * Strategy.PermanentSL * props.Point;
                // The permanent stop replaces the slot's stop only when it is tighter, meaning
                // closer to the price on the losing side.
                if (posSL <= 0 || sign * (permanent - posSL) > 0)
                    posSL = permanent;
            }
            if (Strategy.UsePermanentTP)
            {
                double permanent = tpBase + sign * Strategy.PermanentTP * props.Point;
                // The permanent limit likewise wins only when it is nearer; for a long, that means
                // lower than the slot's limit.
                if (posTP <= 0 || sign * (posTP - permanent) > 0)
                    posTP = permanent;
            }
        }

        #endregion

        #region Trading

        private void Entry(int bar, int signal, double price)
        {
            // Monte Carlo may drop the whole signal, including adds, reductions and reversals.
            if (monteCarlo != null && monteCarlo.SkipPositionEntries &&
                random.Next(100) < monteCarlo.SkipEntriesProbability)
                return;
            PosDirection direction = signal > 0 ? PosDirection.Long : PosDirection.Short;
            if (!IsPosition())
            {
                double lots = EntryLots(price);
                // Martingale multiplies the size by the multiplier once per consecutive loss; for
                // example, 0.1 lot, multiplier 2 and 3 losses give 0.8 before the cap.
                if (Strategy.UseMartingale && consecutiveLosses > 0)
                    lots = NormalizeLots(lots * Math.Pow(Strategy.MartingaleMultiplier, consecutiveLosses));
                lots = Math.Min(lots, Strategy.MaxOpenLots);
                // Sizes under the minimum lot, such as a zero account-percent size, open nothing.
                if (lots >= props.MinLot - Epsilon)
                    OpenOrAdd(bar, direction, lots, price, Transaction.OPEN);
            }
            else if (direction == posDir)
            {
                double lots = TradingSize(Strategy.AddingLots, price);
                // An add that would exceed the maximum open lots is skipped entirely, not cut
                // down.
                if (posLots + lots > Strategy.MaxOpenLots + Epsilon)
                    return;
                double profit = MoneyProfit(price);
                // Open money profit is measured at the signal price.
                bool isAdd = Strategy.SameSignalAction == SameDirSignalAction.AddLots ||
                             Strategy.SameSignalAction == SameDirSignalAction.AddLotsIfProfitOnly && profit > Epsilon ||
                             Strategy.SameSignalAction == SameDirSignalAction.AddLotsIfLossOnly && profit < -Epsilon;
                if (isAdd)
                    OpenOrAdd(bar, direction, lots, price, Transaction.ADD);
            }
            else
            {
                switch (Strategy.OppSignalAction)
                {
                    case OppositeDirSignalAction.Close:
                        ClosePosition(bar, price, "Exit");
                        break;
                    case OppositeDirSignalAction.Reduce:
                        double reduce = TradingSize(Strategy.ReducingLots, price);
                        // A reduction not smaller than the position closes it instead.
                        if (posLots > reduce + Epsilon)
                            ReducePosition(bar, reduce, price);
                        else
                            ClosePosition(bar, price, "Exit");
                        break;
                    case OppositeDirSignalAction.Reverse:
                        // The closing half is recorded as a REVERSE state. A new position opens
                        // only if the close went through, because Monte Carlo exit skipping can
                        // leave the old one open.
                        ClosePosition(bar, price, "Reverse", Transaction.REVERSE);
                        double lots = Math.Min(EntryLots(price), Strategy.MaxOpenLots);
                        if (!IsPosition() && lots >= props.MinLot - Epsilon)
                            OpenOrAdd(bar, direction, lots, price, Transaction.REVERSE);
                        break;
                }
            }
        }

        private double EntryLots(double price)
        {
            return TradingSize(Strategy.EntryLots, price);
        }

        /// <summary> Lots from the amount, which is a percent of the account with account percent entry. </summary>
        private double TradingSize(double amount, double price)
        {
            // Without account percent entry the amount is already a lot count.
            if (!Strategy.UseAccountPercentEntry)
                return amount;
            double lotMargin = RequiredMargin(1, price);
            // For example, balance 10000, 5 % and a one-lot margin of 1000 give 0.5 lots before
            // normalizing; a zero margin gives 0.
            return lotMargin > Epsilon ? NormalizeLots(curMoneyBalance * amount / 100 / lotMargin) : 0;
        }

        private double NormalizeLots(double lots)
        {
            // Rounds down to the lot step (0.01 when unset), with Epsilon absorbing float error,
            // caps at the maximum lot when one is set, and rounds to two decimals. For example,
            // 0.537 with step 0.01 gives 0.53.
            double step = props.LotStep > 0 ? props.LotStep : 0.01;
            lots = Math.Floor(lots / step + Epsilon) * step;
            return Math.Round(Math.Min(lots, props.MaxLot > 0 ? props.MaxLot : lots), 2);
        }

        private double RequiredMargin(double lots, double price)
        {
            // Notional value in the account currency divided by the leverage, with leverage below
            // 1 treated as 1. For example, 1 lot of 100000 at 1.2 with rate 1 and leverage 100
            // needs 1200.
            return lots * props.LotSize * price * AccountRate(price) / Math.Max(Profile.Leverage, 1);
        }

        /// <summary>
        /// The margin test uses the lots after the add and the open profit at the signal price.
        /// Failing it closes any open position and stops trading instead of entering.
        /// </summary>
        private void OpenOrAdd(int bar, PosDirection direction, double lots, double price, Transaction transaction)
        {
            // A position whose required margin exceeds the free money is the margin call.
            if (Profile.TradeUntilMarginCall && RequiredMargin(posLots + lots, price) > curMoneyBalance + MoneyProfit(price))
            {
                MarginCall(bar, price);
                return;
            }
            int sign = direction == PosDirection.Long ? 1 : -1;
            // Longs buy at the ask (bid plus spread) with slippage upward, and shorts sell at the
            // bid with slippage downward. For example, a long at 1.2000 with 2 points of spread
            // and 1 of slippage on a 0.0001 point fills at 1.2003.
            double fill = price + (sign > 0 ? Spread() : 0) + sign * Slippage();
            if (!IsPosition())
            {
                posPrice = fill;
                posLots = lots;
                openingBar = bar;
            }
            else
            {
                // Adding averages the price by lots; for example, 1 lot at 1.2000 plus 1 lot at
                // 1.2020 gives 2 lots at 1.2010.
                posPrice = (posPrice * posLots + fill * lots) / (posLots + lots);
                posLots += lots;
            }
            posDir = direction;
            lastEntryPrice = fill;
            lastEntryTime = DataSet.Time[bar];
            // Commission is charged on the new lots only. Protections are then recomputed from the
            // updated average price, so this must follow the price update.
            ChargeMoney(Commission(lots, fill, true));
            SetProtections(fill);
            // The order's OrdPos is the number of the position state added right after it.
            int ordNumb = AddOrder(bar, sign > 0 ? OrderDirection.Buy : OrderDirection.Sell, lots, fill, "Entry");
            AddPosition(bar, transaction, posDir, posLots, ordNumb, 0, 0);
        }

        private void ReducePosition(int bar, double lots, double price)
        {
            double fill = ExitFill(price);
            // Profit is taken on the whole position before posLots shrinks, then scaled by the
            // share sold; for example, reducing 1 of 3 lots books a third.
            double points = PointsProfit(fill) * lots / posLots;
            double money = MoneyProfit(fill) * lots / posLots;
            posLots -= lots;
            int ordNumb = AddOrder(bar, posDir == PosDirection.Long ? OrderDirection.Sell : OrderDirection.Buy, lots,
                fill, "Reduce");
            // The closing commission is deducted from the money booked to the account, while the
            // recorded state keeps the money before commission.
            Realize(points, money - Commission(lots, fill, false));
            AddPosition(bar, Transaction.REDUCE, posDir, posLots, ordNumb, points, money);
        }

        private void ClosePosition(int bar, double price, string note, Transaction transaction = Transaction.CLOSE)
        {
            if (!IsPosition())
                return;
            // Monte Carlo may skip an exit, leaving the position open, except for a margin call.
            if (note != "Margin Call" && monteCarlo != null && monteCarlo.SkipPositionExits &&
                random.Next(100) < monteCarlo.SkipExitsProbability)
                return;
            // ExitFill adds the spread for a short, because it buys at the ask. Stop and limit
            // levels for shorts are already ask levels, so for them the spread is taken back out.
            double fill = note == "Stop Loss" || note == "Take Profit" ? ExitFill(price) - Spread(posDir) : ExitFill(price);
            double points = PointsProfit(fill);
            // The recorded money result includes the closing commission.
            double money = MoneyProfit(fill) - Commission(posLots, fill, false);
            int ordNumb = AddOrder(bar, posDir == PosDirection.Long ? OrderDirection.Sell : OrderDirection.Buy,
                posLots, fill, note);
            // The lots are saved before the reset, so the closed state records the size that was
            // closed.
            double lots = posLots;
            Realize(points, money);
            // Realize has already used the old direction to pick the long or short balance.
            // Setting Closed first keeps AddPosition from valuing the state as open.
            posDir = PosDirection.Closed;
            AddPosition(bar, transaction, PosDirection.Closed, lots, ordNumb, points, money);
            posLots = posPrice = posSL = posTP = 0;
        }

        /// <summary> Stops and limits are bid levels for longs, ask levels for shorts. </summary>
        private double Spread(PosDirection direction)
        {
            return direction == PosDirection.Short ? Spread() : 0;
        }

        private double ExitFill(double price)
        {
            int sign = posDir == PosDirection.Long ? 1 : -1;
            // Selling a long at the bid loses slippage downward, and buying back a short adds
            // spread and slippage upward. For example, a short exit at 1.2000 with 2 points of
            // spread and 1 of slippage fills at 1.2003.
            return price + (sign < 0 ? Spread() : 0) - sign * Slippage();
        }

        private void Realize(double points, double money)
        {
            // A trade within Epsilon of zero counts in TotalTrades but neither as a win nor a
            // loss, and it leaves the loss streak unchanged.
            TotalTrades++;
            if (money > Epsilon) winningTrades++;
            else if (money < -Epsilon) losingTrades++;
            consecutiveLosses = money < -Epsilon ? consecutiveLosses + 1 : money > Epsilon ? 0 : consecutiveLosses;
            if (money > 0) GrossMoneyProfit += money;
            else GrossMoneyLoss += money;
            curBalance += points;
            curMoneyBalance += money;
            // The long or short balance is chosen from posDir, so this must run before the
            // direction is cleared.
            if (posDir == PosDirection.Long)
            {
                curLongBalance += points;
                curLongMoneyBalance += money;
            }
            else
            {
                curShortBalance += points;
                curShortMoneyBalance += money;
            }
        }

        private void ChargeMoney(double money)
        {
            curMoneyBalance -= money;
            // Converts the money charge to points using the value of one point for one lot at the
            // position price, so the point balance falls along with the money balance.
            double moneyPerPoint = props.Point * props.LotSize * AccountRate(posPrice);
            if (moneyPerPoint > Epsilon)
                curBalance -= money / moneyPerPoint;
        }

        /// <summary> A commission or swap in money for the lots. </summary>
        private double Charge(CommissionType type, double value, double lots, double price)
        {
            // money charges a fixed amount per unit passed in, and percents charges a percent of
            // the notional value in the account currency. Any other type charges the value in pips
            // times the pip value of the lots.
            switch (type)
            {
                case CommissionType.money:
                    return value * lots;
                case CommissionType.percents:
                    return lots * props.LotSize * price * AccountRate(price) * value / 100;
                default:
                    return value * props.Pip * lots * props.LotSize * AccountRate(price);
            }
        }

        private double Commission(double lots, double price, bool isOpening)
        {
            // No commission when it is zero, nor at closing when it is charged only at opening.
            if (Math.Abs(props.Commission) < Epsilon || !isOpening && props.CommissionTime == CommissionTime.open)
                return 0;
            // A per-deal commission charges one unit whatever the lot size.
            double units = props.CommissionScope == CommissionScope.deal ? 1 : lots;
            return Charge(props.CommissionType, props.Commission, units, price);
        }

        private double Spread()
        {
            double spread = props.Spread;
            // Monte Carlo draws a whole number of points between the minimum and the maximum
            // inclusive; a maximum below the minimum yields the minimum. Slippage is drawn the
            // same way.
            if (monteCarlo != null && monteCarlo.RandomizeSpread)
                spread = random.Next(monteCarlo.SpreadMin, Math.Max(monteCarlo.SpreadMin, monteCarlo.SpreadMax) + 1);
            return spread * props.Point;
        }

        private double Slippage()
        {
            int slippage = props.Slippage;
            if (monteCarlo != null && monteCarlo.RandomizeSlippage)
                slippage = random.Next(monteCarlo.SlippageMin, Math.Max(monteCarlo.SlippageMin, monteCarlo.SlippageMax) + 1);
            return slippage * props.Point;
        }

        private double PointsProfit(double bid)
        {
            int sign = posDir == PosDirection.Long ? 1 : -1;
            // Points are price steps times lots; for example, a 2 lot long from 1.2000 valued at
            // 1.2010 with a 0.0001 point gives 20.
            return sign * (bid - posPrice) / props.Point * posLots;
        }

        private double MoneyProfit(double bid)
        {
            if (!IsPosition())
                return 0;
            int sign = posDir == PosDirection.Long ? 1 : -1;
            // Price change times lots times lot size, converted to the account currency at the
            // given bid; 0 with no open position.
            return sign * (bid - posPrice) * posLots * props.LotSize * AccountRate(bid);
        }

        /// <summary> Converts an amount in the quote currency to the account currency. </summary>
        private double AccountRate(double price)
        {
            string account = Profile.AccountCurrency;
            // No conversion when the instrument is priced in the account currency.
            if (props.PriceIn == account)
                return 1;
            // For a forex pair whose base is the account currency, dividing by the price converts.
            // Otherwise the instrument's fixed rate for the account currency is used, or 1 for any
            // other account currency.
            if (props.InstrType == InstrumentType.Forex && props.Symbol.StartsWith(account) && price > 0)
                return 1 / price;
            switch (account)
            {
                case "USD": return props.RateToUSD;
                case "EUR": return props.RateToEUR;
                case "GBP": return props.RateToGBP;
                case "JPY": return props.RateToJPY;
                default: return 1;
            }
        }

        private int AddOrder(int bar, OrderDirection direction, double lots, double price, string note)
        {
            // Order numbers run from 0 across the run, and the price is rounded to the
            // instrument's digits.
            var order = new Order
            {
                OrdNumb = ordCoordinates.Count,
                OrdDir = direction,
                OrdLots = lots,
                OrdPrice = Math.Round(price, props.Digits),
                OrdPos = posCoordinates.Count,
                OrdNote = note
            };
            // The coordinate entry is added with the bar and the order's index in that bar's
            // session, so OrdFromNumb can find it.
            ordCoordinates.Add(new OrderCoordinates {Bar = bar, Ord = session[bar].Orders.Count});
            session[bar].Orders.Add(order);
            return order.OrdNumb;
        }

        private void AddPosition(int bar, Transaction transaction, PosDirection direction, double lots, int ordNumb,
            double points, double money)
        {
            // Open states are valued at the bar close, overriding the profits passed in, while
            // closed states keep the realized figures passed in.
            bool isOpen = direction == PosDirection.Long || direction == PosDirection.Short;
            if (isOpen)
            {
                points = PointsProfit(DataSet.Close[bar]);
                money = MoneyProfit(DataSet.Close[bar]);
            }
            // Equity adds the open profit only for open states, and the stored price keeps one
            // more digit than the instrument's.
            var position = new Position
            {
                PosNumb = posCoordinates.Count,
                OpeningBar = openingBar,
                PosDir = direction,
                PosTransaction = transaction,
                PosOrdNumb = ordNumb,
                PosLots = lots,
                PosPrice = Math.Round(posPrice, props.Digits + 1),
                AbsoluteSL = posSL,
                AbsoluteTP = posTP,
                PosProfitLoss = Math.Round(points, 2),
                PosMoneyProfitLoss = Math.Round(money, 2),
                Balance = curBalance,
                MoneyBalance = curMoneyBalance,
                Equity = curBalance + (isOpen ? points : 0),
                MoneyEquity = curMoneyBalance + (isOpen ? money : 0)
            };
            posCoordinates.Add(new PositionCoordinates {Bar = bar, Pos = session[bar].Positions.Count});
            session[bar].Positions.Add(position);
        }

        #endregion

        #region Account

        private void SetBarAccount(int bar)
        {
            double close = DataSet.Close[bar];
            balance[bar] = curBalance;
            moneyBalance[bar] = curMoneyBalance;
            equity[bar] = curBalance + (IsPosition() ? PointsProfit(close) : 0);
            moneyEquity[bar] = curMoneyBalance + MoneyProfit(close);
            longBalance[bar] = curLongBalance;
            shortBalance[bar] = curShortBalance;
            longMoneyBalance[bar] = curLongMoneyBalance;
            shortMoneyBalance[bar] = curShortMoneyBalance;
            // The bar's last state shows the position at the bar's close.
            List<Position> positions = session[bar].Positions;
            if (positions.Count > 0 && IsPosition())
            {
                // Trailing and break even may have moved the stop after this state was added, so
                // the bar's last open state is refreshed with the closing values.
                Position last = positions[positions.Count - 1];
                last.Equity = equity[bar];
                last.MoneyEquity = moneyEquity[bar];
                last.AbsoluteSL = posSL;
                last.AbsoluteTP = posTP;
            }
        }

        private void CalculateTotals(int firstBar)
        {
            int bars = DataSet.Bars;
            int last = bars - 1;
            double initial = Profile.InitialAccount;
            // Point balances are rounded to whole points.
            NetBalance = bars > 0 ? Balance(last) : 0;
            NetMoneyBalance = bars > 0 ? moneyBalance[last] : initial;
            // Point extremes start at 0 and money extremes at the initial account, so the minimum
            // never exceeds the starting value and the maximum never falls below it.
            MaxBalance = MinBalance = MaxEquity = MinEquity = 0;
            MaxMoneyBalance = MinMoneyBalance = MaxMoneyEquity = MinMoneyEquity = initial;
            MaxDrawdown = MaxEquityDrawdown = 0;
            MaxMoneyDrawdown = MaxMoneyEquityDrawdown = EquityPercentDrawdown = MoneyEquityPercentDrawdown = 0;
            // Each drawdown is a bar's drop below the highest value so far. For example, money
            // equity peaking at 12000 and then falling to 10800 is a 1200 drawdown, or 10 %.
            double peakBalance = 0, peakEquity = 0, peakMoneyBalance = initial, peakMoneyEquity = initial;
            for (int bar = firstBar; bar < bars; bar++)
            {
                MaxBalance = Math.Max(MaxBalance, Balance(bar));
                MinBalance = Math.Min(MinBalance, Balance(bar));
                MaxEquity = Math.Max(MaxEquity, Equity(bar));
                MinEquity = Math.Min(MinEquity, Equity(bar));
                MaxMoneyBalance = Math.Max(MaxMoneyBalance, moneyBalance[bar]);
                MinMoneyBalance = Math.Min(MinMoneyBalance, moneyBalance[bar]);
                MaxMoneyEquity = Math.Max(MaxMoneyEquity, moneyEquity[bar]);
                MinMoneyEquity = Math.Min(MinMoneyEquity, moneyEquity[bar]);

                peakBalance = Math.Max(peakBalance, balance[bar]);
                peakEquity = Math.Max(peakEquity, equity[bar]);
                peakMoneyBalance = Math.Max(peakMoneyBalance, moneyBalance[bar]);
                peakMoneyEquity = Math.Max(peakMoneyEquity, moneyEquity[bar]);
                MaxDrawdown = Math.Max(MaxDrawdown, (int) Math.Round(peakBalance - balance[bar]));
                MaxEquityDrawdown = Math.Max(MaxEquityDrawdown, (int) Math.Round(peakEquity - equity[bar]));
                MaxMoneyDrawdown = Math.Max(MaxMoneyDrawdown, peakMoneyBalance - moneyBalance[bar]);
                MaxMoneyEquityDrawdown = Math.Max(MaxMoneyEquityDrawdown, peakMoneyEquity - moneyEquity[bar]);
                if (peakMoneyEquity > Epsilon)
                    MoneyEquityPercentDrawdown = Math.Max(MoneyEquityPercentDrawdown,
                        100 * (peakMoneyEquity - moneyEquity[bar]) / peakMoneyEquity);
            }
            // The percent drawdown in points takes the money figure.
            EquityPercentDrawdown = MoneyEquityPercentDrawdown;
            // Winners over all trades, counting break-even trades in the total.
            WinLossRatio = TotalTrades > 0 ? (double) winningTrades / TotalTrades : 0;
            // Whole days between the times of the first and last tested bars, at least 1 when any
            // bar is tested; for example, 30.7 days truncate to 30.
            TestedDays = bars > firstBar ? Math.Max(1, (int) (DataSet.Time[last] - DataSet.Time[firstBar]).TotalDays) : 0;
            // Integer division drops any fraction of a point per day.
            ProfitPerDay = TestedDays > 0 ? NetBalance / TestedDays : 0;
            MoneyProfitPerDay = TestedDays > 0 ? (NetMoneyBalance - initial) / TestedDays : 0;
        }

        #endregion
    }
}
