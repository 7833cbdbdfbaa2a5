/*
 * View contract for the collections page. Write-only Enabled flags switch the collection and
 * strategy commands on and off, and the collection and strategy lists are filled from DTOs. The
 * selected strategy is shown through account statistics, a balance chart and a layout. The active
 * collection is marked by an id string and the active strategy by a hash string.
 */
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// ICollectionsPage Interface.
    /// </summary>
    public interface ICollectionsPage
    {
        bool IsReportChanges { set; }
        bool SaveCollectionEnabled { set; }
        bool SaveAsCollectionEnabled { set; }
        bool DeleteCollectionEnabled { set; }
        bool MergeCollectionUpEnabled { set; }
        bool MergeCollectionDownEnabled { set; }
        bool OpenStrategyEnabled { set; }
        bool SaveAsStrategyEnabled { set; }
        bool PruneCollectionEnabled { set; }
        bool DeleteStrategyEnabled { set; }

        void SetCollections(IEnumerable<StrategyCollectionRecordDto> collections);
        void SetStrategies(CollectionDto[] recordsList);
        /// <summary>
        /// Signatures match StrategyOutputPanel's UpdateAccountStatistics and UpdateBalanceChart.
        /// </summary>
        void UpdateAccountStatistics(InfoRecord[] infoRecords);
        void UpdateBalanceChart(BalanceChartDto dto, IDataSet dataSet, IProfile profile);
        void SetStrategyLayout(IStrategy strategy);
        void SetActiveCollection(string collectionId);
        void UpdateCollectionRecord(string collectionId, int strategiesCount);
        void SetSettings(CustomSortingSettings settings);
        void SetActiveStrategy(string strategyHash);
        void ClearStrategyOutput();
        void RemoveCollection(string collectionId);
        void ClearStrategies();

        /// <summary>
        /// Takes a path and returns a string, unlike the other members, which return nothing.
        /// </summary>
        string SaveAsCollection(string path);
    }
}
