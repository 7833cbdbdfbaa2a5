using System.Text;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> An order sent by the backtester </summary>
    public class Order
    {
        /// <summary> Number of the position state the order made </summary>
        public int OrdPos { get; set; }

        /// <summary> What sent the order, e.g. "Entry", "Exit", "Stop Loss" </summary>
        public string OrdNote { get; set; }

        /// <summary> Order number </summary>
        public int OrdNumb { get; set; }

        /// <summary> Order direction </summary>
        public OrderDirection OrdDir { get; set; }

        /// <summary> Amount in lots </summary>
        public double OrdLots { get; set; }

        /// <summary> Order price </summary>
        public double OrdPrice { get; set; }

        /// <summary> A copy of this order </summary>
        public Order GetClone()
        {
            return (Order) MemberwiseClone();
        }

        /// <summary> The order, one field a line </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Number            " + OrdNumb);
            sb.AppendLine("Direction         " + OrdDir);
            sb.AppendLine("Lots              " + OrdLots);
            sb.Append("Price             " + OrdPrice);
            return sb.ToString();
        }
    }
}
