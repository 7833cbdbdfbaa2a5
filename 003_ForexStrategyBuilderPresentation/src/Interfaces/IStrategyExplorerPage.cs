/*
 * Defines the view for the strategy explorer list, which is filled with directory and strategy
 * names and can select an item by its text.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface.
    /// </summary>
    public interface IStrategyExplorerPage
    {
        void ResetStrategyIcons();

        void SetDirectories(string[] dirs);

        void SetStrategies(string[] strategies);

        void SelectItem(string itemText);
    }
}
