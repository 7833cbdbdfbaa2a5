/*
 * Strategy page view that adds a name, a builder-or-trader mode flag and the mode switch's enabled
 * state.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IStrategyPage : IContainerPage
    {
        string StrategyName { get; set; }

        bool IsBuilderMode { get; set; }
        void SetBuilderTraderSwitchEnabled(bool value);
        bool GetBuilderTraderSwitchEnabled();
    }
}
