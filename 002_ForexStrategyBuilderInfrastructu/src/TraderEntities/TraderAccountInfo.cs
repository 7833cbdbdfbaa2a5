using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    /// <summary>
    /// The trading account as read from the terminal. IsSet is false when nothing was read.
    /// </summary>
    public class TraderAccountInfo
    {
        /// <summary> Whether the info was received </summary>
        public bool IsSet { get; set; }

        /// <summary> Account name </summary>
        public string Name { get; set; }

        /// <summary> Whether it is a demo account </summary>
        public bool IsDemo { get; set; }

        /// <summary> Account currency </summary>
        public string Currency { get; set; }

        /// <summary> Balance </summary>
        public double Balance { get; set; }

        /// <summary> Equity </summary>
        public double Equity { get; set; }

        /// <summary> Floating profit </summary>
        public double Profit { get; set; }

        /// <summary> Free margin </summary>
        public double FreeMargin { get; set; }

        /// <summary> The account info for an info panel </summary>
        public InfoRecord[] GetInfoPanelDto()
        {
            return new[]
            {
                new InfoRecord {Name = "Name", Value = Name},
                new InfoRecord {Name = "Account type", Value = IsDemo ? "Demo" : "Real"},
                new InfoRecord {Name = "Currency", Value = Currency},
                new InfoRecord {Name = "Balance", Value = Balance.ToString("F2")},
                new InfoRecord {Name = "Equity", Value = Equity.ToString("F2")},
                new InfoRecord {Name = "Profit", Value = Profit.ToString("F2")},
                new InfoRecord {Name = "Free margin", Value = FreeMargin.ToString("F2")}
            };
        }
    }
}
