/*
 * Defines the view for a statistics panel placed inside a host control through Parent and Dock. It
 * lists data ids for the user to choose from and shows the chosen set as InfoRecord rows.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface. Methods that the market data statistics panel must implement.
    /// </summary>
    public interface IMarketDataStatsPanel
    {
        /// <summary>
        /// Holds the selected id as a string, whereas the handlers on IMarketDataStatsPresenter
        /// take a DataId.
        /// </summary>
        string SelectedDataId { get;  set; }

        Control Parent { get; set; }

        DockStyle Dock { get;  set; }

        string StrategyName { get; set; }

        void SetDataIdList(IEnumerable<string> dataIdList);

        void UpdateInfoPanel(InfoRecord[] records);

        void CloseControl();

        void Dispose();
    }
}
