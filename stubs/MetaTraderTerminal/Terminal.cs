// Stand-in for the MetaTrader terminal with the bridge expert on its chart, the host program that
// trading talks to; it cannot run here. It keeps one chart, one demo account and one net position
// in its own state. The chart comes from the bar file that the environment variable
// TERMINAL_BAR_FILE names; the file is named after its symbol and period in minutes (EURUSD60.csv)
// and holds lines "yyyy-MM-dd HH:mm,open,high,low,close,volume". The first half of the file is the
// chart's history; from Start on, the rest is played as four ticks a bar (open, low or high, the
// other one, close), two ticks a second. Orders fill at once at the terminal's bid or ask and change
// the position and the balance; a tick with the new position follows each fill at once. A played
// tick that reaches the position's stop loss or take profit closes it at that level, and the tick
// reports it. With no bar file the terminal answers nothing, as one not running.
namespace MetaTraderTerminal
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using ForexStrategyBuilder.Infrastructure.Entities;
    using ForexStrategyBuilder.Infrastructure.Enums;
    using ForexStrategyBuilder.Infrastructure.TraderEntities;
    using ForexStrategyBuilder.Infrastructure.TraderEvents;
    using ForexStrategyBuilder.Infrastructure.TraderInterfaces;

    /// <summary>
    /// Simulates a terminal from a bar file: the constructor loads the bars, PlayTick replays them,
    /// and the order methods change one in-memory position and balance. All state sits behind one
    /// lock, shared by the callers and the timer thread. Start must come first, since it arms a
    /// one-shot timer; PlayTick re-arms that timer only after TickReceived has been raised. Each
    /// accepted order, modification or close calls ReportFill, which sets the timer to fire at
    /// once. The next tick then reports the new position at the same price, without moving the
    /// chart. Stop disposes the timer, and Start can arm it again.
    /// </summary>
    public class Terminal : IBridge
    {
        public const string BarFileVariable = "TERMINAL_BAR_FILE";

        /// <summary>
        /// Ticks are made every 500 ms from the file, whereas a real terminal passes on the
        /// broker's quotes as they arrive.
        /// </summary>
        private const int TickInterval = 500;
        /// <summary>
        /// The spread is fixed here at 10 points, while a real terminal's spread follows the
        /// broker's bid and ask.
        /// </summary>
        private const int SpreadPoints = 10;
        private const double LotSize = 100000;
        private const double Leverage = 100;
        private const double MinLot = 0.01;
        private const double Epsilon = 0.000001;

        private const int ErrorUnknownSymbol = 1;
        private const int ErrorInvalidVolume = 2;
        private const int ErrorInvalidTicket = 3;
        private const int ErrorNotEnoughMoney = 4;

        private static readonly string[] TimeFormats =
            {"yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy.MM.dd HH:mm", "yyyy.MM.dd HH:mm:ss"};

        private readonly object locker = new object();
        private readonly string barFile;
        private readonly Bar[] fileBars;
        private readonly List<Bar> chart;
        private readonly string symbol;
        private readonly DataPeriod period;
        private readonly int digits;
        private readonly double point;

        private Timer timer;
        private int connectionId;
        private int nextFileBar;
        private int tickInBar;
        private DateTime time;
        private double bid;

        /// <summary>
        /// The demo account always starts at 10000 and lives only in this object, so every run
        /// starts fresh; a real account's balance is kept by the broker.
        /// </summary>
        private double balance = 10000;
        private int orderCounter;
        private int ticket;
        private PosDirection direction;
        private double lots;
        private double openPrice;
        private DateTime openTime;
        private double stopLoss;
        private double takeProfit;
        private bool isFilled;
        private double activatedStopLoss;
        private double activatedTakeProfit;
        private double activatedLots;

        public Terminal()
        {
            barFile = Environment.GetEnvironmentVariable(BarFileVariable);
            if (string.IsNullOrEmpty(barFile) || !File.Exists(barFile))
                return;

            Match name = Regex.Match(Path.GetFileNameWithoutExtension(barFile), @"^(.*?)(\d+)$");
            symbol = name.Groups[1].Value;
            period = (DataPeriod)int.Parse(name.Groups[2].Value);

            var bars = new List<Bar>();
            foreach (string line in File.ReadAllLines(barFile))
            {
                string[] fields = line.Split(new[] {',', ';', '\t', ' '}, StringSplitOptions.RemoveEmptyEntries);
                DateTime barTime;
                // A header or a broken line is skipped.
                if (fields.Length < 7 || !DateTime.TryParseExact(fields[0] + " " + fields[1], TimeFormats,
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out barTime))
                    continue;

                bars.Add(new Bar
                {
                    Time = barTime,
                    Open = double.Parse(fields[2], CultureInfo.InvariantCulture),
                    High = double.Parse(fields[3], CultureInfo.InvariantCulture),
                    Low = double.Parse(fields[4], CultureInfo.InvariantCulture),
                    Close = double.Parse(fields[5], CultureInfo.InvariantCulture),
                    Volume = int.Parse(fields[6], CultureInfo.InvariantCulture)
                });
                for (int i = 2; i < 6; i++)
                    if (fields[i].Contains("."))
                        digits = Math.Max(digits, fields[i].Length - fields[i].IndexOf('.') - 1);
            }

            fileBars = bars.ToArray();
            point = Math.Pow(10, -digits);
            nextFileBar = fileBars.Length / 2;
            chart = fileBars.Take(nextFileBar).ToList();
            if (chart.Count == 0)
                return;
            time = chart[chart.Count - 1].Time.AddMinutes((int)period).AddSeconds(-1);
            bid = chart[chart.Count - 1].Close;
        }

        public event EventHandler<FeedInfoUpdateEventArgs> TickReceived;

        public int LastErrorCode { get; private set; }

        private bool IsRunning
        {
            get { return chart != null && chart.Count > 0; }
        }

        private double Ask
        {
            get { return Math.Round(bid + SpreadPoints * point, digits); }
        }

        /// <summary> The price that the position closes at: the bid for a long one, the ask for a short one. </summary>
        private double ClosePrice
        {
            get { return direction == PosDirection.Short ? Ask : bid; }
        }

        private double TickValue
        {
            get { return LotSize * point; }
        }

        private double MarginPerLot
        {
            get { return LotSize * bid / Leverage; }
        }

        public void Start(int id)
        {
            lock (locker)
            {
                connectionId = id;
                if (IsRunning && timer == null)
                    timer = new Timer(PlayTick, null, TickInterval, Timeout.Infinite);
            }
        }

        public void Stop()
        {
            lock (locker)
            {
                if (timer != null)
                    timer.Dispose();
                timer = null;
            }
        }

        public string GetErrorMessageText(int errorCode)
        {
            switch (errorCode)
            {
                case ErrorUnknownSymbol: return "Unknown symbol";
                case ErrorInvalidVolume: return "Invalid trade volume";
                case ErrorInvalidTicket: return "Invalid ticket";
                case ErrorNotEnoughMoney: return "Not enough money";
                default: return "No error";
            }
        }

        public FeedInfo PingTerminal()
        {
            lock (locker)
                return IsRunning ? GetFeedInfo() : new FeedInfo();
        }

        public ISeriesSet GetBars(string barsSymbol, DataPeriod barsPeriod, int minBars)
        {
            // The terminal has the bars of its one chart only, as many as it has.
            lock (locker)
            {
                if (!IsRunning || barsSymbol != symbol || barsPeriod != period)
                    return null;
                return new SeriesSet(symbol, period, chart.ToArray());
            }
        }

        public TraderAccountInfo GetAccountInfo()
        {
            lock (locker)
            {
                if (!IsRunning)
                    return new TraderAccountInfo();
                return new TraderAccountInfo
                {
                    IsSet = true,
                    Name = "Demo account",
                    IsDemo = true,
                    Currency = "USD",
                    Balance = balance,
                    Equity = balance + ProfitOf(lots),
                    Profit = ProfitOf(lots),
                    FreeMargin = FreeMargin()
                };
            }
        }

        public TraderMarketInfo GetMarketInfoAll(string marketSymbol)
        {
            lock (locker)
            {
                if (!IsRunning || marketSymbol != symbol)
                    return new TraderMarketInfo();
                return new TraderMarketInfo
                {
                    IsSet = true,
                    ModeDigits = digits,
                    ModeSpread = SpreadPoints,
                    ModeStopLevel = 0,
                    ModeLotSize = LotSize,
                    ModeTickValue = TickValue,
                    ModeSwapLong = 0,
                    ModeSwapShort = 0,
                    ModeMinLot = MinLot,
                    ModeLotStep = MinLot,
                    ModeMaxLot = 100,
                    ModeMarginRequired = MarginPerLot
                };
            }
        }

        /// <summary>
        /// The terminal name, company and versions are fixed strings here, not values read from an
        /// installed terminal.
        /// </summary>
        public TerminalInfo GetTerminalInfo()
        {
            if (!IsRunning)
                return new TerminalInfo();
            return new TerminalInfo
            {
                IsSet = true,
                TerminalName = "MetaTrader terminal stand-in",
                TerminalCompany = "stubs/MetaTraderTerminal",
                TerminalPath = Path.GetDirectoryName(barFile),
                ExpertVersion = "1.0",
                LibraryVersion = "1.0"
            };
        }

        /// <summary>
        /// Stop loss and take profit are in points from the price; an order that opens or adds to
        /// the position sets them, 0 for none.
        /// </summary>
        public int OrderSend(string orderSymbol, TraderOrderType type, double orderLots, double price, int slippage,
            double stoploss, double takeprofit, string parameters)
        {
            lock (locker)
            {
                if (!IsRunning || orderSymbol != symbol)
                    return Fail(ErrorUnknownSymbol);
                if (orderLots < MinLot - Epsilon)
                    return Fail(ErrorInvalidVolume);

                PosDirection orderDirection = type == TraderOrderType.Buy ? PosDirection.Long : PosDirection.Short;
                double fillPrice = type == TraderOrderType.Buy ? Ask : bid;
                int orderTicket = ++orderCounter;
                // Fills never slip, and orders are never requoted, so the price and slippage
                // arguments are not used.
                if (direction == orderDirection || direction == PosDirection.None)
                {
                    if ((lots + orderLots) * MarginPerLot > balance + ProfitOf(lots))
                        return Fail(ErrorNotEnoughMoney);
                    if (direction == PosDirection.None)
                        Open(orderTicket, orderDirection, 0, fillPrice);
                    openPrice = (openPrice * lots + fillPrice * orderLots) / (lots + orderLots);
                    lots += orderLots;
                    SetStops(stoploss, takeprofit);
                }
                else
                {
                    // An opposite order closes the position first; what is left opens the other way.
                    double rest = orderLots - lots;
                    Close(Math.Min(orderLots, lots), fillPrice);
                    if (rest > Epsilon)
                    {
                        Open(orderTicket, orderDirection, rest, fillPrice);
                        SetStops(stoploss, takeprofit);
                    }
                }

                ReportFill();
                LastErrorCode = 0;
                return orderTicket;
            }
        }

        public bool OrderModify(int orderTicket, double price, double stoploss, double takeprofit, string parameters)
        {
            lock (locker)
            {
                if (ticket == 0 || orderTicket != ticket)
                    return Fail(ErrorInvalidTicket) >= 0;
                SetStops(stoploss, takeprofit);
                ReportFill();
                LastErrorCode = 0;
                return true;
            }
        }

        public bool OrderClose(int orderTicket, double closeLots, double price, int slippage)
        {
            lock (locker)
            {
                if (ticket == 0 || orderTicket != ticket)
                    return Fail(ErrorInvalidTicket) >= 0;
                if (closeLots < MinLot - Epsilon)
                    return Fail(ErrorInvalidVolume) >= 0;
                Close(Math.Min(closeLots, lots), ClosePrice);
                ReportFill();
                LastErrorCode = 0;
                return true;
            }
        }

        /// <summary>
        /// This only reports whether the terminal is running; the metadata is not used.
        /// </summary>
        public bool SetLtfMetaData(string meta)
        {
            // The terminal has no other chart to send bars of.
            return IsRunning;
        }

        private void PlayTick(object state)
        {
            FeedInfo feedInfo;
            lock (locker)
            {
                // A fill is reported with the price it was made at; else the chart moves on.
                if (timer == null || !isFilled && !NextTick())
                    return;
                isFilled = false;
                feedInfo = GetFeedInfo();
            }

            EventHandler<FeedInfoUpdateEventArgs> handler = TickReceived;
            if (handler != null)
                handler(this, new FeedInfoUpdateEventArgs(connectionId, feedInfo));

            lock (locker)
                if (timer != null)
                    timer.Change(TickInterval, Timeout.Infinite);
        }

        /// <summary> Moves the chart one tick on; false when the file is played out. </summary>
        private bool NextTick()
        {
            if (tickInBar == 4)
            {
                tickInBar = 0;
                nextFileBar++;
            }
            if (nextFileBar >= fileBars.Length)
                return false;

            Bar source = fileBars[nextFileBar];
            bool isUp = source.Close >= source.Open;
            double[] prices = {source.Open, isUp ? source.Low : source.High, isUp ? source.High : source.Low, source.Close};
            bid = prices[tickInBar];
            // The last tick comes a second before the bar's end, so it is its closing tick.
            int minutes = (int)period;
            time = tickInBar == 3
                ? source.Time.AddMinutes(minutes).AddSeconds(-1)
                : source.Time.AddMinutes(minutes * tickInBar / 3.0);
            tickInBar++;
            CloseAtStops();

            if (tickInBar == 1)
            {
                chart.Add(new Bar {Time = source.Time, Open = bid, High = bid, Low = bid, Close = bid, Volume = 1});
                return true;
            }

            Bar bar = chart[chart.Count - 1];
            bar.High = Math.Max(bar.High, bid);
            bar.Low = Math.Min(bar.Low, bid);
            bar.Close = bid;
            bar.Volume = tickInBar;
            chart[chart.Count - 1] = bar;
            return true;
        }

        /// <summary> Closes the position at its stop loss or take profit when the tick reaches it. </summary>
        private void CloseAtStops()
        {
            activatedStopLoss = 0;
            activatedTakeProfit = 0;
            activatedLots = 0;
            if (direction == PosDirection.None)
                return;
            int sign = direction == PosDirection.Long ? 1 : -1;
            if (stopLoss > 0 && sign * (ClosePrice - stopLoss) <= 0)
                activatedStopLoss = stopLoss;
            else if (takeProfit > 0 && sign * (ClosePrice - takeProfit) >= 0)
                activatedTakeProfit = takeProfit;
            else
                return;

            activatedLots = lots;
            Close(lots, activatedStopLoss + activatedTakeProfit);
        }

        private FeedInfo GetFeedInfo()
        {
            return new FeedInfo
            {
                IsSet = true,
                ConnectionId = connectionId,
                Symbol = symbol,
                Period = period,
                Time = time,
                Bid = bid,
                Ask = Ask,
                Spread = SpreadPoints,
                TickValue = TickValue,
                AccountBalance = balance,
                AccountEquity = balance + ProfitOf(lots),
                AccountProfit = ProfitOf(lots),
                AccountFreeMargin = FreeMargin(),
                PositionTicket = ticket,
                PositionDirection = direction,
                PositionLots = lots,
                PositionOpenPrice = openPrice,
                PositionOpenTime = openTime,
                PositionStopLoss = stopLoss,
                PositionTakeProfit = takeProfit,
                PositionProfit = ProfitOf(lots),
                PositionComment = string.Empty,
                Parameters = string.Format(CultureInfo.InvariantCulture, "aSL={0};aTP={1};al={2}",
                    activatedStopLoss, activatedTakeProfit, activatedLots)
            };
        }

        private double ProfitOf(double closeLots)
        {
            return ProfitOf(closeLots, ClosePrice);
        }

        private double ProfitOf(double closeLots, double closePrice)
        {
            if (direction == PosDirection.Long)
                return (closePrice - openPrice) / point * TickValue * closeLots;
            if (direction == PosDirection.Short)
                return (openPrice - closePrice) / point * TickValue * closeLots;
            return 0;
        }

        private double FreeMargin()
        {
            return balance + ProfitOf(lots) - lots * MarginPerLot;
        }

        private void Open(int orderTicket, PosDirection orderDirection, double orderLots, double fillPrice)
        {
            ticket = orderTicket;
            direction = orderDirection;
            lots = orderLots;
            openPrice = fillPrice;
            openTime = time;
        }

        /// <summary> Closes lots of the position at the price; their profit goes to the balance. </summary>
        private void Close(double closeLots, double closePrice)
        {
            balance += ProfitOf(closeLots, closePrice);
            lots -= closeLots;
            if (lots > Epsilon)
                return;

            Open(0, PosDirection.None, 0, 0);
            openTime = DateTime.MinValue;
            stopLoss = 0;
            takeProfit = 0;
        }

        private void SetStops(double stoploss, double takeprofit)
        {
            if (direction == PosDirection.None)
                return;
            int sign = direction == PosDirection.Long ? 1 : -1;
            double price = direction == PosDirection.Long ? bid : Ask;
            stopLoss = stoploss > 0 ? Math.Round(price - sign * stoploss * point, digits) : 0;
            takeProfit = takeprofit > 0 ? Math.Round(price + sign * takeprofit * point, digits) : 0;
        }

        private void ReportFill()
        {
            isFilled = true;
            if (timer != null)
                timer.Change(0, Timeout.Infinite);
        }

        private int Fail(int errorCode)
        {
            LastErrorCode = errorCode;
            return -1;
        }
    }
}
