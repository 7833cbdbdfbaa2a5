namespace ForexStrategyBuilder.Infrastructure.Enums
{
    /// <summary>
    /// How an indicator component value limits the entry price: a long or short entry is allowed
    /// only above or below the value.
    /// </summary>
    public enum PositionPriceDependence
    {
        None,
        PriceBuyHigher,
        PriceBuyLower,
        PriceSellHigher,
        PriceSellLower,
        BuyHigherSellLower,
        BuyLowerSellHigher
    }
}
