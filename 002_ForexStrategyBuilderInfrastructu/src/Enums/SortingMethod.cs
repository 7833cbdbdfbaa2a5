namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// The account statistics figure that strategies are ranked by. Settings keep it as an index.
    /// </summary>
    public enum SortingMethod
    {
        Balance,
        SystemQuality,
        SharpeRatio,
        MaxDrawdown,
        AnnualizedProfit,
        AverageHPR,
        GeometricHPR,
        ProfitFactor,
        WinLossRatio
    }
}
