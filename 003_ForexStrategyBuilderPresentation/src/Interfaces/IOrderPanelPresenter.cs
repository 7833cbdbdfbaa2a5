/*
 * Defines the presenter for the order panel. SetView passes an ITraderOrderPanel. Value changes
 * arrive with the new number, lots as a double and the other four as int, and the trade buttons
 * arrive as parameterless clicks.
 */
namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the order switchboard panel.
    /// </summary>
    public interface IOrderPanelPresenter
    {
        void SetView(ITraderOrderPanel orderPanel);

        void SetStrategyName(string name);

        void LotsValueChanged(double lots);

        void StopLossChanged(int value);

        void TakeProfitChanged(int value);

        void BreakEvenChanged(int value);

        void TrailingStopChanged(int value);

        void SellClicked();

        void BuyClicked();

        void CloseClicked();

        void ModifyClicked();

        void CloseControl();
    }
}
