/*
 * Declares a read-only view of one backtest run: Calculate takes the data sets, profile and
 * strategy, and the properties and per-bar methods expose the results. Most figures come in two
 * forms, an int member such as Balance or NetBalance and a double member with Money in its name
 * such as MoneyBalance or NetMoneyBalance. Per-position results are addressed by a bar index plus
 * a position index within that bar, while PosFromNumb and OrdFromNumb look up by number instead.
 */
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IBacktester
    {
        /// <summary>
        /// MonteCarloSettings has a setter and no getter, so its value cannot be read back through
        /// this interface.
        /// </summary>
        MonteCarloSettings MonteCarloSettings { set; }
        IDataSet DataSet { get; }
        IIntrabarDataSet IntrabarDataSet { get; }
        ITickDataSet TickDataSet { get; }
        IProfile Profile { get; }
        IStrategy Strategy { get; }
        Session[] Session { get; }
        bool IsScanPerformed { get; }
        int MarginCallBar { get; }
        int PositionsTotal { get; }
        int SentOrders { get; }
        int TestedDays { get; }
        int TotalTrades { get; }
        int MaxEquity { get; }
        int MinEquity { get; }
        int NetBalance { get; }
        int MinBalance { get; }
        int MaxBalance { get; }
        double MaxMoneyEquity { get; }
        double MinMoneyEquity { get; }
        double MinMoneyBalance { get; }
        double MaxMoneyDrawdown { get; }
        double NetMoneyBalance { get; }
        double GrossMoneyProfit { get; }
        double GrossMoneyLoss { get; }
        double WinLossRatio { get; }
        double[] LongBalance { get; }
        double[] ShortBalance { get; }
        double[] LongMoneyBalance { get; }
        double[] ShortMoneyBalance { get; }
        double MaxMoneyBalance { get; }
        double MaxMoneyEquityDrawdown { get; }
        int ProfitPerDay { get; }
        double MoneyProfitPerDay { get; }
        int MaxEquityDrawdown { get; }
        int MaxDrawdown { get; }
        double EquityPercentDrawdown { get; }
        double MoneyEquityPercentDrawdown { get; }
        /// <summary>
        /// The argument order here differs from IBacktestManager.CalculateStrategy: that method
        /// puts strategy and profile first, while this one takes the data sets first and the
        /// strategy last.
        /// </summary>
        void Calculate(IDataSet dataSet, IIntrabarDataSet intrabarDataSet, ITickDataSet tickDataSet, IProfile profile, IStrategy strategy);
        /// <summary>
        /// Positions(bar) takes the same bar index that the Pos methods below pair with a pos
        /// index.
        /// </summary>
        int Positions(int bar);
        PosDirection PosDir(int bar, int pos);
        int PosOrdNumb(int bar, int pos);
        double PosProfitLoss(int bar, int pos);
        double PosMoneyProfitLoss(int bar, int pos);
        Transaction PosTransaction(int bar, int pos);
        int Balance(int bar);
        int Equity(int bar);
        double MoneyBalance(int bar);
        double MoneyEquity(int bar);
        Position PosFromNumb(int posNumber);
        Order OrdFromNumb(int ordNumber);
        /// <summary>
        /// Session, position and order coordinate data are returned as whole arrays, next to the
        /// Session property, which also exposes a Session array.
        /// </summary>
        Session[] GetAllSessionsCopy();
        PositionCoordinates[] GetPosCoordinateCopy();
        OrderCoordinates[] GetOrdCoordinateCopy();
    }
}
