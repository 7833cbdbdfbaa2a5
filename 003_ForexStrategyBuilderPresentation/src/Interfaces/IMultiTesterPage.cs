/*
 * Defines the view for the MultiTester page, built almost entirely from Set and Get pairs. The
 * presenter writes the collections, folder, profile, data source, symbol, period, sorting index
 * and the override and mode flags, then reads them back through the getters. It also pushes lists
 * of choices, three counters and two percentages, and it clears and appends the log.
 */
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the MultiTester page gui.
    /// </summary>
    public interface IMultiTesterPage
    {
        void SetCollectionList(string[] collectionList);

        /// <summary>
        /// Unlike the other setters, this returns a string. It takes the current strategies path
        /// and gives back a folder chosen in the GUI.
        /// </summary>
        string BrowseFolder(string pathStrategies);

        void SetStrategiesFolder(string folder);

        void SetProfiles(string[] profilesNames);

        void SetProfile(string profile);

        /// <summary>
        /// The array setters fill the lists of choices. SetDataSource, SetSymbol and SetProfile
        /// each take a single name.
        /// </summary>
        void SetDataSources(string[] dataSourceNames);

        void SetDataSource(string dataSource);

        void SetSymbols(string[] symbols);

        void SetSymbol(string symbol);

        void SetValidationErrorMessage(string message);

        void SetStartStopButton(StartStopStatus status);

        void SetStartStopButtonEnable(bool enabled);

        void SetOptionsEnabled(bool enabled);

        void UpdateProgress(int percent);

        void UpdateCalculated(int count);

        void UpdateCollected(int count);

        void UpdateOptimizationProgress(int percent);

        void ClearLog();

        void AppendLog(string text);

        void DisableSideBar(BusyStatus busyStatus);

        void EnableSideBar();

        /// <summary>
        /// Each of these bool flags has a Get counterpart further down the interface.
        /// </summary>
        void SetIsInputCollection(bool value);

        void SetIsOverrideDataSource(bool value);

        void SetIsOverrideProfile(bool value);

        void SetIsOverrideSymbol(bool value);

        void SetIsOverridePeriod(bool value);

        void SetIsFulfillCriteria(bool value);

        void SetOutputCollection(string name);

        void SetInputCollection(string inputCollection);

        void SetPeriod(DataPeriod period);

        void SetIsOptimization(bool value);

        void SetSortingMethodIndex(int value);

        /// <summary>
        /// Sets if Page Option Change should be reported. 
        /// </summary>
        bool IsReportChanges { set; }

        /// <summary>
        /// Each getter mirrors a same-named setter above. The exception is GetInputFolder, whose
        /// only folder-related setter is SetStrategiesFolder.
        /// </summary>
        bool GetIsInputCollection();

        bool GetIsFulfillCriteria();

        bool GetIsOverrideDataSource();

        bool GetIsOverrideProfile();

        bool GetIsOverrideSymbol();

        bool GetIsOverridePeriod();

        bool GetIsOptimization();

        string GetInputCollection();

        string GetOutputCollection();

        string GetInputFolder();

        string GetDataSource();

        string GetProfile();

        string GetSymbol();

        DataPeriod GetPeriod();

        /// <summary>
        /// Returns an int index rather than a named method, so the value depends on the order of
        /// the choices the page offers.
        /// </summary>
        int GetSortingMethodIndex();
    }
}
