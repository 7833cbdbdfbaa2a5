using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Presentation.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Editor Page Presenter
    /// </summary>
    public interface IEditorPagePresenter
    {
        /// <summary>
        /// Sets the view
        /// </summary>
        /// <param name="editorPage"></param>
        /// <param name="pageDto"></param>
        void SetView(IEditorPage editorPage, object pageDto);

        /// <summary>
        /// Commands executed when form is closing
        /// </summary>
        void View_Closing();

        /// <summary>
        /// Executes actions when loading
        /// </summary>
        void View_Load();

        /// <summary>
        /// Executes actions when the page gets focus
        /// </summary>
        void View_Enter();

        /// <summary>
        /// Executes actions when the page loses focus
        /// </summary>
        void View_Leave();

        /// <summary>
        /// The Title button is clicked to change the strategy properties
        /// </summary>
        void StrategyLayout_PropertiesSlotClicked();

        /// <summary>
        /// Sets the indicator number that is being edited
        /// </summary>
        /// <param name="slotNumber">Slot number</param>
        void StrategyLayout_StrategySlotClicked(int slotNumber);

        /// <summary>
        /// Adds a new closing logic indicator
        /// </summary>
        void StrategyLayout_AddClosingLogicSlot();

        /// <summary>
        /// Adds a new opening logic indicator
        /// </summary>
        void StrategyLayout_AddOpeningLogicSlot();

        /// <summary>
        /// Removes a logic indicator
        /// </summary>
        /// <param name="slotNumber">Slot number</param>
        void StrategyLayout_RemoveLogicSlot(int slotNumber);

        /// <summary>
        /// Sets new sttrategy properties after form changed a property
        /// </summary>
        /// <param name="properties">Strategy properties</param>
        void StrategyProperties_Changed(StrategyProperties properties);

        /// <summary>
        /// Closes the Strategy Properties dialog without changes
        /// </summary>
        void StrategyProperties_CancelClicked();

        /// <summary>
        /// Sets default strategy properties
        /// </summary>
        void StrategyProperties_ResetClicked();

        /// <summary>
        /// Sets default values when the reset button is clicked
        /// </summary>
        void SlotDialog_ResetClicked(int slotNumber);

        /// <summary>
        /// Discards all changes and restores the parameters of the selected slot
        /// </summary>
        void SlotDialog_CancelClicked(int slotNumber);

        /// <summary>
        /// Saves the new height of the Indicator List
        /// </summary>
        /// <param name="indicatorListHeight">Indicator list height</param>
        void SlotDialog_IndicatorsListResized(int indicatorListHeight);

        /// <summary>
        /// Does all changes needed when another indicator is selected
        /// </summary>
        /// <param name="indicatorName">Indicator name</param>
        /// <param name="slotNumber">Slot number</param>
        void SlotDialog_SelectedIndicatorChanged(string indicatorName, int slotNumber);

        /// <summary>
        /// Changes an indicators's parameter in a slot
        /// </summary>
        /// <param name="slotDto">Slot dto</param>
        /// <param name="slotNumber">Slot number</param>
        void SlotDialog_IndicatorParametersChanged(StrategySlotDto slotDto, int slotNumber);

        /// <summary>
        /// Changes the Profile
        /// </summary>
        /// <param name="activeProfileName">Profile name</param>
        void ProfileChanged(string activeProfileName);

        /// <summary>
        /// Changes the Data Source
        /// </summary>
        /// <param name="activeDataSourceName">Data Source Name</param>
        void DataSourceChanged(string activeDataSourceName);

        /// <summary>
        /// Changes the Symbol
        /// </summary>
        void SymbolChanged(string symbol);

        /// <summary>
        /// Changes the Period
        /// </summary>
        /// <param name="period">New Period</param>
        void PeriodChanged(DataPeriod period);

        /// <summary>
        /// Changes the data interpolation method
        /// </summary>
        /// <param name="interpolationMethod">Interpolation method</param>
        void InterpolationMethod(InterpolationMethod interpolationMethod);

        /// <summary>
        /// Toggles to Profile Settings page
        /// </summary>
        void GoToEditProfiles();

        /// <summary>
        /// Toggles to Data Source Settings page
        /// </summary>
        void GoToEditDataSources();

        /// <summary>
        /// Toggles to Data Horizon Settings page
        /// </summary>
        void GoToEditSymbols();

        /// <summary>
        /// Changes the current slot size
        /// </summary>
        void ZoomIn_Clicked();

        /// <summary>
        /// Changes the current slot size
        /// </summary>
        void ZoomOut_Clicked();

        /// <summary>
        /// Calls the undo stack to update
        /// </summary>
        void PushStrategyInUndoStack();

        /// <summary>
        /// Adds the strategy to the Strategy Collection window
        /// </summary>
        void AddStrategyToCollection();

        /// <summary>
        /// Updates the dynamic inforamtion above the chart
        /// </summary>
        /// <param name="info">Dynamic info</param>
        void UpdateDynamicInfo(string info);

        /// <summary>
        /// Opens the data source file
        /// </summary>
        /// <param name="dataSourceName">Data source</param>
        void OpenDataFolder(string dataSourceName);
    }
}
