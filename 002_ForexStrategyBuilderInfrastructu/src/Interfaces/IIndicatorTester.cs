namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IIndicatorTester
    {
        /// <summary>
        /// Both tests return pass or fail and hand back findings through errorsList.
        /// </summary>
        bool CustomIndicatorFastTest(IIndicator indicator, out string errorsList);

        /// <summary>
        /// The thorough test also needs an IDataSet.
        /// </summary>
        bool CustomIndicatorThoroughTest(
            IIndicator indicator,
            IDataSet dataSet,
            out string errorsList);
    }
}
