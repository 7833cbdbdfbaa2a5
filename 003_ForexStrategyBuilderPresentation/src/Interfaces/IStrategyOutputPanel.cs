using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Contract for the panel that shows account statistics and the balance chart.
    /// </summary>
    public interface IStrategyOutputPanel
    {
        /// <summary>
        /// Gets or sets a value indicating whether the account stats header label should be displayed.
        /// </summary>
        bool ShowAccountStatsHeader { get; set; }

        /// <summary>
        /// Replaces the shown statistics with the given records.
        /// </summary>
        void UpdateAccountStatistics(InfoRecord[] infoRecords);

        /// <summary>
        /// Redraws the balance chart from the chart data, the data set and the profile passed in
        /// together.
        /// </summary>
        void UpdateBalanceChart(BalanceChartDto dto, IDataSet dataSet, IProfile profile);

        /// <summary>
        /// Shows or hides the dynamic chart info tooltip.
        /// </summary>
        bool BalanceChartShowDynamicInfo { set; }

        /// <summary>
        /// Raised while the chart shows dynamic info, which BalanceChartShowDynamicInfo turns on or
        /// off.
        /// </summary>
        event System.EventHandler<DynamicInfoEventArgs> BalanceChartDynamicInfoUpdate;
        event System.EventHandler<System.EventArgs> BalanceChartClick;

        Control Parent { get; set; }
        DockStyle Dock { get; set; }

        event System.EventHandler Click;
    }
}
