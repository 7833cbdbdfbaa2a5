using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary>
    /// The trading of one bar: the position states and the orders in the order they happened.
    /// </summary>
    public class Session
    {
        public Session()
        {
            Positions = new List<Position>();
            Orders = new List<Order>();
        }

        /// <summary> Position states of the bar; the last one is the bar's summary </summary>
        public List<Position> Positions { get; private set; }

        /// <summary> Orders of the bar </summary>
        public List<Order> Orders { get; private set; }

        /// <summary> Backtest evaluation of the bar </summary>
        public BacktestEval BacktestEval { get; set; }

        /// <summary> The transaction of the last position state, NONE when the bar has none </summary>
        public Transaction SummaryTrans
        {
            get { return Positions.Count == 0 ? Transaction.NONE : Positions[Positions.Count - 1].PosTransaction; }
        }

        /// <summary> A deep copy: the positions and orders are copied too </summary>
        public Session GetClone()
        {
            return new Session
            {
                Positions = Positions.Select(position => position.GetClone()).ToList(),
                Orders = Orders.Select(order => order.GetClone()).ToList(),
                BacktestEval = BacktestEval
            };
        }
    }
}
