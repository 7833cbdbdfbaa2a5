/*
 * Three tab states, with implicit values: Active 0, Selected 1, Inactive 2.
 */
namespace ForexStrategyBuilder.Presentation.Controls.FancyTabs
{
    public enum TabStates
    {
        Active,
        Selected,
        Inactive
    }
}
