using System.Text;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> The state of a position after a transaction </summary>
    public class Position
    {
        /// <summary> Position number, the index in the position coordinates </summary>
        public int PosNumb { get; set; }

        /// <summary> The bar the position was opened at </summary>
        public int OpeningBar { get; set; }

        /// <summary> Amount in lots; for a closing state the closed lots </summary>
        public double PosLots { get; set; }

        /// <summary> Balance in points after this state </summary>
        public double Balance { get; set; }

        /// <summary> Equity in points after this state </summary>
        public double Equity { get; set; }

        /// <summary> Balance in the account currency after this state </summary>
        public double MoneyBalance { get; set; }

        /// <summary> Equity in the account currency after this state </summary>
        public double MoneyEquity { get; set; }

        /// <summary> Position direction </summary>
        public PosDirection PosDir { get; set; }

        /// <summary> The transaction that made this state </summary>
        public Transaction PosTransaction { get; set; }

        /// <summary> Number of the order that made this state </summary>
        public int PosOrdNumb { get; set; }

        /// <summary> Position price </summary>
        public double PosPrice { get; set; }

        /// <summary> Stop loss price </summary>
        public double AbsoluteSL { get; set; }

        /// <summary> Take profit price </summary>
        public double AbsoluteTP { get; set; }

        /// <summary> Profit or loss in points </summary>
        public double PosProfitLoss { get; set; }

        /// <summary> Profit or loss in the account currency </summary>
        public double PosMoneyProfitLoss { get; set; }

        /// <summary> A copy of this position </summary>
        public Position GetClone()
        {
            return (Position) MemberwiseClone();
        }

        /// <summary> The position, one field a line </summary>
        public string ToString(string accountCurrency)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Direction         " + PosDir);
            sb.AppendLine("Transaction       " + PosTransaction);
            sb.AppendLine("Order number      " + PosOrdNumb);
            sb.AppendLine("Price             " + PosPrice);
            sb.AppendLine("Stop loss         " + AbsoluteSL);
            sb.AppendLine("Take profit       " + AbsoluteTP);
            sb.AppendLine("Profit / loss     " + PosProfitLoss + " points");
            sb.Append("Profit / loss     " + PosMoneyProfitLoss.ToString("F2") + " " + accountCurrency);
            return sb.ToString();
        }
    }
}
