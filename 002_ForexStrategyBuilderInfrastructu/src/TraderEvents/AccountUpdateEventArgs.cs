using System;

namespace ForexStrategyBuilder.Infrastructure.TraderEvents
{
    /// <summary> Carries the account figures of a connection. </summary>
    public class AccountUpdateEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the AccountUpdateEventArgs class. </summary>
        public AccountUpdateEventArgs(double equity, double profit)
        {
            Equity = equity;
            Profit = profit;
        }

        /// <summary> Account equity </summary>
        public double Equity { get; private set; }

        /// <summary> Account profit </summary>
        public double Profit { get; set; }

        /// <summary> Connection id </summary>
        public int ConnectionId { get; set; }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; set; }

        /// <summary> Account balance </summary>
        public double Balance { get; set; }

        /// <summary> Account free margin </summary>
        public double FreeMargin { get; set; }
    }
}
