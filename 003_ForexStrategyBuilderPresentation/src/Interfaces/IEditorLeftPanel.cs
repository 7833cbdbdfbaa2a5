using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Left Panel in the Editor Page and Generator Page
    /// </summary>
    public interface IEditorLeftPanel
    {
        /// <summary>Updates the Input Parameters panel</summary>
        void UpdateInputParameters(InfoRecord[] infoRecords);

        /// <summary>
        /// Redraws the indicator chart from the bars and the computed statistics; both arguments
        /// describe the same run and should be passed together.
        /// </summary>
        void UpdateIndicatorChart(IDataSet dataSet, IStatsBuffer statsBuffer);
        
        /// <summary>
        /// Write-only switch for the dynamic info shown while the mouse moves over the chart;
        /// ChartDynamicInfoUpdate carries that info out to the owner.
        /// </summary>
        bool ChartShowDynamicInfo { set; }

        /// <summary>
        /// Raised when the chart has new dynamic info text for the owner to display above it.
        /// </summary>
        event EventHandler<DynamicInfoEventArgs> ChartDynamicInfoUpdate;

        /// <summary>
        /// Raised when the indicator chart is clicked.
        /// </summary>
        event EventHandler<EventArgs> IndicatorChartClick;

        /// <summary>
        /// These members mirror the Control members of the same names so the owner can place, show
        /// and listen to the panel through this interface alone.
        /// </summary>
        bool Visible { get; set; }
        Control Parent { get; set; }
        DockStyle Dock { get; set; }
        event EventHandler Click;
    }
}
