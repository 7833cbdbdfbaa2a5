/*
 * View contract for the auto trader page. The presenter manages connection records by int id (add,
 * update, remove and set active), and validates the typed connection id through the error, valid
 * and clear calls. It also shows the strategy layout and the feed, market and account info, and
 * switches builder mode and the trade settings dialog.
 */
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// IAutoTraderPage Interface.
    /// </summary>
    public interface IAutoTraderPage
    {
        /// <summary>
        /// Write-only members like this one let the presenter push state that it never reads back
        /// from the view.
        /// </summary>
        bool IsReportChanges { set; }

        string StrategyName { get; set; }
        string ConnectionId { get; set; }
        SlotSize SlotSize { get; set; }
        bool SideBarEnabled { set; }

        int[] GetConnections();

        void SetTradeSettings(StrategyTradeSettings settings);

        void SetConnectionIdError(string errorMessage);
        void SetConnectionIdValid();
        void ClearConnectionId();

        void AddConnectionRecord(ConnectionRecordDto dto);
        void SetActiveConnection(int connectionId);
        void UpdateConnectionRecord(ConnectionRecordDto dto);
        void RemoveConnectionRecord(int activeRecordId);

        void SetStrategyLayout(IStrategy strategy);
        void RebuildStrategyControls(IStrategy strategy);

        void UpdateFeedInfo(FeedInfo feedInfo);
        void UpdateMarketInfo(InfoRecord[] infoRecords);
        void UpdateAccountInfo(InfoRecord[] infoRecords);

        void DisableBuilderMode();
        void EnableBuilderMode();
        /// <summary>
        /// Connection status and the trade strip are updated per connection id, so several
        /// connections can be shown at once.
        /// </summary>
        void UpdateConnectionStatus(int connectionId, ConnectionStatus status);
        void UpdateTradeStrip(int connectionId, bool isConnected, bool isTrading);
        void ShowTradeSettingsDialog();
        void CloseTradeSettingsDialog();
    }
}
