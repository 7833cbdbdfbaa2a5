using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> One calculated component of an indicator: a value per bar and its meaning </summary>
    public class IndicatorComp
    {
        public IndicatorComp()
        {
            CompName = string.Empty;
            Value = new double[0];
        }

        /// <summary> Component name </summary>
        public string CompName { get; set; }

        /// <summary> What the values mean to the backtester </summary>
        public IndComponentType DataType { get; set; }

        /// <summary> How the value limits the price of a new position; None for no limit </summary>
        public PositionPriceDependence PosPriceDependence { get; set; }

        /// <summary> The first bar with a valid value </summary>
        public int FirstBar { get; set; }

        /// <summary> One value per bar </summary>
        public double[] Value { get; set; }
    }
}
