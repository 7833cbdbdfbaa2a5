namespace ForexStrategyBuilder.Core.Entities
{
    using System;
    using System.Xml;

    /// <summary>
    /// A collection record as it is written in a collection file: the strategy is kept as its
    /// strategy file's XML.
    /// </summary>
    public class SaveableCollectionDto
    {
        /// <summary> The strategy file </summary>
        public XmlDocument StrategyXml { get; set; }
        /// <summary> Whether the strategy fulfils the Acceptance Criteria </summary>
        public bool IsCriteriaPassed { get; set; }
        /// <summary> Net balance, in currency or in points </summary>
        public int Balance { get; set; }
        /// <summary> System quality number </summary>
        public double SystemQualityNumber { get; set; }
        /// <summary> Sharpe ratio </summary>
        public double SharpeRatio { get; set; }
        /// <summary> Maximum drawdown [%] </summary>
        public double MaxDrawdownPercent { get; set; }
        /// <summary> Annualized profit </summary>
        public double AnnualizedProfit { get; set; }
        /// <summary> Average holding period return [%] </summary>
        public double AverageHprPercent { get; set; }
        /// <summary> Geometric holding period return [%] </summary>
        public double GeometricHprPercent { get; set; }
        /// <summary> Profit factor </summary>
        public double ProfitFactor { get; set; }
        /// <summary> Win / loss ratio </summary>
        public double WinLossRatio { get; set; }
        /// <summary> Profit per day [currency] </summary>
        public double MoneyProfitPerDay { get; set; }
        /// <summary> Time of the first bar of the data </summary>
        public DateTime DataFrom { get; set; }
        /// <summary> Time the data was updated </summary>
        public DateTime Snapshot { get; set; }
        /// <summary> Scaled balance line </summary>
        public int[] BalancePoints { get; set; }
        /// <summary> Scaled equity line </summary>
        public int[] EquityPoints { get; set; }
    }
}
