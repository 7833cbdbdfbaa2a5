namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IIndicatorTester
    {
        /// <summary>
        /// The test returns pass or fail and hands back its findings through errorsList.
        /// </summary>
        bool CustomIndicatorThoroughTest(
            IIndicator indicator,
            IDataSet dataSet,
            out string errorsList);
    }
}
