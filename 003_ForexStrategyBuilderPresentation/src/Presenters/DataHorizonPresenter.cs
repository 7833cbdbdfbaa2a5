/*
 * Copies one data source's bar-count and date-range settings into a horizon page, writes the
 * edited values back through the data source manager, and reloads the strategy's data when the
 * page is left after a change. SetView must be called first, because every other member uses the
 * page it stores. While SetView fills the page, isSettingView makes SelectedDataSourceChanged do
 * nothing, and page change reporting is switched off around each fill. ApplyChanges sets
 * isChanged, which View_Leave checks before it releases and reloads data; View_Closing saves the
 * data sources.
 */
#region

using System;
using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

#endregion

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// Class DataHorizonPresenter.
    /// </summary>
    public class DataHorizonPresenter : IDataHorizonPresenter
    {
        private readonly IDataHolder dataHolder;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IStrategyHolder strategyHolder;
        private IDataHorizonPage dataHorizonPage;
        /// <summary>
        /// True only while SetView runs, so selection changes raised while the page is being filled
        /// are ignored.
        /// </summary>
        private bool isSettingView;
        /// <summary>
        /// Set by ApplyChanges and cleared only by SetView, so after one apply every later leave
        /// reloads data until the view is set again.
        /// </summary>
        private bool isChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataHorizonPresenter"/> class.
        /// </summary>
        /// <param name="dataSourceManager">The data source manager.</param>
        /// <param name="dataHolder">The data holder.</param>
        /// <param name="strategyHolder">The strategy holder.</param>
        /// <exception cref="System.ArgumentNullException">
        /// dataSourceManager
        /// or
        /// dataHolder
        /// or
        /// strategyHolder
        /// </exception>
        public DataHorizonPresenter(IDataSourceManager dataSourceManager, IDataHolder dataHolder, IStrategyHolder strategyHolder)
        {
            if (dataSourceManager == null)
                throw new ArgumentNullException("dataSourceManager");
            if (dataHolder == null)
                throw new ArgumentNullException("dataHolder");
            if (strategyHolder == null)
                throw new ArgumentNullException("strategyHolder");

            this.dataSourceManager = dataSourceManager;
            this.dataHolder = dataHolder;
            this.strategyHolder = strategyHolder;
        }

        /// <summary>
        /// Sets the view (DataHorizonPage).
        /// </summary>
        /// <param name="dataHorizonPage">The data horizon page.</param>
        /// <exception cref="System.ArgumentNullException">dataHorizonPage</exception>
        public void SetView(IDataHorizonPage dataHorizonPage)
        {
            if (dataHorizonPage == null)
                throw new ArgumentNullException("dataHorizonPage");

            this.dataHorizonPage = dataHorizonPage;
            isChanged = false;
            isSettingView = true;
            // Change reporting stays off until all fields are filled, and
            // SelectedDataSourceChanged follows the same off, fill, on order.
            this.dataHorizonPage.IsReportChanges = false;
            this.dataHorizonPage.DataSourceNames = dataSourceManager.DataSourceNames;
            // The page is filled from the last used source, not from a stored selection; if this
            // assignment raises SelectedDataSourceChanged, the isSettingView guard turns it into a
            // no-op.
            this.dataHorizonPage.SelectedDataSourceName = dataSourceManager.LastUsedDataSourceName;
            SetFields(dataSourceManager.LastUsedDataSourceName);
            this.dataHorizonPage.IsReportChanges = true;
            isSettingView = false;
        }

        /// <summary>
        /// Handles the Closing event of the View control.
        /// </summary>
        public void View_Closing()
        {
            dataSourceManager.SaveDataSources();
        }

        /// <summary>
        /// Handles the Leave event of the View control.
        /// </summary>
        public void View_Leave()
        {
            if (isChanged) ReloadData();
        }

        /// <summary>
        /// Handles the SelectedDataSourceChanged event of the page.
        /// </summary>
        public void SelectedDataSourceChanged(string dataSourceName)
        {
            // Skips the refill during SetView, which fills the fields itself on the next step.
            if (isSettingView) return;

            dataHorizonPage.IsReportChanges = false;
            SetFields(dataSourceName);
            dataHorizonPage.IsReportChanges = true;
        }

        /// <summary>
        /// Applies the changes.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public void ApplyChanges(string dataSourceName)
        {
            // Every value is read back from the page, so all six settings are overwritten even if
            // only one was edited.
            IDataSource dataSource = dataSourceManager.GetDataSource(dataSourceName);
            dataSource.MaximumBars = dataHorizonPage.MaxDataBars;
            dataSource.IsUseStartDate = dataHorizonPage.IsUseStartDate;
            dataSource.IsUseEndDate = dataHorizonPage.IsUseEndDate;
            dataSource.StartDate = dataHorizonPage.StartDate;
            dataSource.EndDate = dataHorizonPage.EndDate;
            dataSource.MaxIntrabarBars = dataHorizonPage.MaxIntrabars;
            dataSourceManager.ChangeDataSource(dataSourceName, dataSource);

            // Marks that data must be reloaded when the page is left.
            isChanged = true;
        }

        /// <summary>
        /// Sets the fields.
        /// </summary>
        private void SetFields(string dataSourceName)
        {
            IDataSource dataSource = dataSourceManager.GetDataSource(dataSourceName);
            // The limits are assigned before the values they bound, and the minimum bar count is
            // shown on the page but never written back by ApplyChanges.
            dataHorizonPage.MaxDataBarsLimit = dataSource.MaximumBarsLimit;
            dataHorizonPage.MaxIntrabarsLimit = dataSource.MaxIntrabarBarsLimit;
            dataHorizonPage.MaxDataBars = dataSource.MaximumBars;
            dataHorizonPage.MinDataBars = dataSource.MinimumBars;
            dataHorizonPage.IsUseStartDate = dataSource.IsUseStartDate;
            dataHorizonPage.IsUseEndDate = dataSource.IsUseEndDate;
            dataHorizonPage.StartDate = dataSource.StartDate;
            dataHorizonPage.EndDate = dataSource.EndDate;
            dataHorizonPage.MaxIntrabars = dataSource.MaxIntrabarBars;
        }

        /// <summary>
        /// Releases the unused data and reloads the used data.
        /// </summary>
        private void ReloadData()
        {
            // The busy list is read once and used both to keep data during release and to skip it
            // when reloading.
            List<DataId> busyDataIdList = strategyHolder.BusyDataIdList;
            dataHolder.ReleaseLongData();
            dataHolder.ReleaseUnusedData(busyDataIdList);
            dataHolder.ReleaseUnusedIntrabarData(busyDataIdList);
            // Only used ids that are not busy are fetched again; for example, with used {A, B} and
            // busy {B}, B is kept by the release calls and only A is loaded again through GetData.
            foreach (DataId dataId in strategyHolder.UsedDataIdList) {
                if (!busyDataIdList.Contains(dataId))
                    dataHolder.GetData(dataId);
            }
        }
    }
}
