/*
 * Connects the multi tester page to a service that backtests many strategies in one run. SetView
 * copies the stored multi tester settings into the page, shows a validation message and subscribes
 * to profile, data source and service events. View_Closing detaches those handlers, stops a
 * running service and saves the page back into the settings. The start click reads the page into
 * the settings and loads strategies from a collection or from a folder of XML files. It hands them
 * to the service with a clone of the settings, and the service events then update counters and the
 * log until ServiceReady restores the controls. Each method publishes a caught exception to
 * ExceptionManager with its local values and then rethrows it.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Enums;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    ///     The presenter for the multi tester page.
    ///     Implements the IMultiTesterPresenter interface.
    /// </summary>
    public class MultiTesterPresenter : IMultiTesterPresenter
    {
        /// <summary>
        /// Services injected through the constructor, which rejects null for each of them, so the
        /// other methods use them without null checks.
        /// </summary>
        private readonly IMultiTesterService multiTesterService;
        private readonly IDataSourceManager dataSourceManager;
        private readonly IProfileManager profileManager;
        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ISettings settings;
        private readonly ITranslationManager translationManager;
        private readonly IStrategyManager strategyManager;
        private readonly ICollectionsManager collectionsManager;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Assigned only in SetView, and nearly every other member calls into it, so SetView must
        /// run before any other member of the presenter.
        /// </summary>
        private IMultiTesterPage multiTesterPage;

        /// <summary>
        ///     The constructor. All arguments are injected.
        /// </summary>
        public MultiTesterPresenter(
            IMultiTesterService multiTesterService, IDataSourceManager dataSourceManager, IProfileManager profileManager,
            IDirStructure dirStructure, IIoHelper ioHelper, ISettings settings, ITranslationManager tm,
            IStrategyManager strategyManager, ICollectionsManager collectionsManager, IEventAggregator eventAggregator)
        {
            // Each check throws ArgumentNullException carrying the parameter name, so the
            // translation manager is reported as "tm" to match its parameter.
            if (multiTesterService == null)
                throw new ArgumentNullException("multiTesterService");
            if (dataSourceManager == null)
                throw new ArgumentNullException("dataSourceManager");
            if (profileManager == null)
                throw new ArgumentNullException("profileManager");
            if (dirStructure == null)
                throw new ArgumentNullException("dirStructure");
            if (ioHelper == null)
                throw new ArgumentNullException("ioHelper");
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (tm == null)
                throw new ArgumentNullException("tm");
            if (strategyManager == null)
                throw new ArgumentNullException("strategyManager");
            if (collectionsManager == null)
                throw new ArgumentNullException("collectionsManager");
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");

            this.multiTesterService = multiTesterService;
            this.dataSourceManager = dataSourceManager;
            this.profileManager = profileManager;
            this.dirStructure = dirStructure;
            this.ioHelper = ioHelper;
            this.settings = settings;
            translationManager = tm;
            this.strategyManager = strategyManager;
            this.collectionsManager = collectionsManager;
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        ///     The view is associated with its presenter at this moment.
        /// </summary>
        public void SetView(IMultiTesterPage multiTesterPage, object pageDto)
        {
            try
            {
                // The view is stored first because SetSettingsToView and SetValidationMessage both
                // call into it.
                this.multiTesterPage = multiTesterPage;

                SetSettingsToView();
                // The validation reads only the settings object, which SetSettingsToView has just
                // copied into the page, so the message matches what the page shows.
                SetValidationMessage();

                // Handlers are attached after the initial fill, so filling the lists does not
                // trigger them. Each call adds one more subscription per handler, and View_Closing
                // removes one.
                dataSourceManager.DataSourcesListChanged += DataSourceManager_DataSourcesListChanged;
                dataSourceManager.SymbolsListChanged += DataSourceManager_SymbolsListChanged;
                profileManager.ProfilesListChanged += ProfileManager_ProfilesListChanged;

                multiTesterService.ProgressChanged += MultiTesterService_ProgressChanged;
                multiTesterService.CalculatedChanged += MultiTesterService_CalculatedChanged;
                multiTesterService.CollectedChanged += MultiTesterService_CollectedChanged;
                multiTesterService.OptimizationProgressChanged += MultiTesterService_OptimizationProgressChanged;
                multiTesterService.MessageLogged += MultiTesterService_MessageLogged;
                multiTesterService.ServiceReady += MultiTesterService_ServiceReady;
            }
            catch (Exception e)
            {
                // The page and the page data go to the publisher as context, and the bare throw
                // rethrows the exception with its stack trace intact.
                ExceptionManager.Publish(e, this, multiTesterPage, pageDto);
                throw;
            }
        }

        /// <summary>
        ///     The view is loaded and can be painted.
        /// </summary>
        public void View_Load()
        {
            // Nothing is done on load, because SetView already filled the page.
            try
            {
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        ///     The view is entered and obtained the focus.
        /// </summary>
        public void View_Enter()
        {
            // No work is done when the view gains focus.
            try
            {
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        ///     The view is left and lost the focus.
        /// </summary>
        public void View_Leave()
        {
            // No work is done when the view loses focus.
            try
            {
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        ///     The view is closing.
        /// </summary>
        public void View_Closing()
        {
            // Declared outside the try so the catch block can publish it. It stays null unless a
            // running service was stopped.
            StrategyBusyEventArgs statusMessageEventArgs = null;
            try
            {
                // ServiceReady is among the handlers detached here. After this the presenter no
                // longer resets the page on that event, so the Ready busy status is sent below
                // whenever a run is stopped.
                dataSourceManager.DataSourcesListChanged -= DataSourceManager_DataSourcesListChanged;
                dataSourceManager.SymbolsListChanged -= DataSourceManager_SymbolsListChanged;
                profileManager.ProfilesListChanged -= ProfileManager_ProfilesListChanged;

                multiTesterService.ServiceReady -= MultiTesterService_ServiceReady;
                multiTesterService.ProgressChanged -= MultiTesterService_ProgressChanged;
                multiTesterService.CalculatedChanged -= MultiTesterService_CalculatedChanged;
                multiTesterService.CollectedChanged -= MultiTesterService_CollectedChanged;
                multiTesterService.OptimizationProgressChanged -= MultiTesterService_OptimizationProgressChanged;
                multiTesterService.MessageLogged -= MultiTesterService_MessageLogged;
                if (multiTesterService.IsWorking)
                {
                    multiTesterService.Stop();
                    statusMessageEventArgs = new StrategyBusyEventArgs("Repository", BusyStatus.Ready);
                    eventAggregator.OnStrategyBusyChanged(statusMessageEventArgs);
                }
                // The button and the log are reset directly, as MultiTesterService_ServiceReady
                // would otherwise do.
                multiTesterPage.SetStartStopButton(StartStopStatus.Stop);
                multiTesterPage.ClearLog();

                // The final state of the controls is written into the shared settings, and the
                // next SetView restores it from there.
                GetSettingsFromView();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, statusMessageEventArgs);
                throw;
            }
        }

        /// <summary>
        ///     Handles the Click event of BrowseStrategyFolder control.
        /// </summary>
        public void BrowseStrategyFolder_Click()
        {
            string folderPath = null;
            try
            {
                // The folder dialog opens at the strategies directory, and whatever path it
                // returns is passed on to the page unchanged.
                folderPath = multiTesterPage.BrowseFolder(dirStructure.PathStrategies);

                multiTesterPage.SetStrategiesFolder(folderPath);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, folderPath);
                throw;
            }
        }

        /// <summary>
        ///     Handles the SelectedDataSource_Changed event.
        /// </summary>
        public void SelectedDataSource_Changed()
        {
            string prevSymbol = null;
            try
            {
                // The symbol selected before the change is remembered, the symbol list is rebuilt
                // for the newly selected data source, and then that symbol is selected again.
                // Unlike the other refresh handlers, it sets the symbol without first checking
                // that it is in the new list.
                prevSymbol = multiTesterPage.GetSymbol();
                multiTesterPage.SetSymbols(dataSourceManager.GetSymbols(multiTesterPage.GetDataSource()));
                multiTesterPage.SetSymbol(prevSymbol);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, prevSymbol);
                throw;
            }
        }

        /// <summary>
        ///     Invokes when the start/stop button in the control strip is clicked.
        /// </summary>
        public void ControlStrip_StartStopClick(StartStopStatus status)
        {
            try
            {
                // The click has switched the idle button to Start, so this click starts a run. Any
                // other state means a run is active and this click stops it.
                if (status == StartStopStatus.Start)
                {
                    StartMultiTester();
                }
                else
                {
                    // The button stays disabled until MultiTesterService_ServiceReady enables it
                    // again, so the user can't click again while the service is stopping.
                    multiTesterPage.SetStartStopButtonEnable(false);
                    multiTesterService.Stop();
                }
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, status);
                throw;
            }
        }

        /// <summary>
        ///     Handles the OptionsChanged event from the view.
        /// </summary>
        public void OptionsChanged()
        {
            // The page is read into the settings first, because SetValidationMessage checks only
            // the settings and not the controls.
            try
            {
                GetSettingsFromView();
                SetValidationMessage();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        ///     Starts the multi tester service.
        /// </summary>
        private void StartMultiTester()
        {
            // Declared outside the try so the catch block can publish whatever was loaded and any
            // busy status already sent.
            IStrategy[] input = null;
            StrategyBusyEventArgs statusMessageEventArgs = null;
            try
            {
                // The settings are refreshed from the page, so the clone passed to the service
                // later in this method reflects the options currently shown.
                GetSettingsFromView();

                // The four counters and the log from the previous run are reset before new
                // strategies are loaded.
                multiTesterPage.UpdateProgress(0);
                multiTesterPage.UpdateCalculated(0);
                multiTesterPage.UpdateCollected(0);
                multiTesterPage.UpdateOptimizationProgress(0);
                multiTesterPage.ClearLog();

                // The collection radio button picks the source. For a collection, the value is a
                // collection name or a name resolved to a .coll file. For a folder, it is a
                // directory path.
                input = multiTesterPage.GetIsInputCollection()
                               ? LoadStrategiesFromCollection(multiTesterPage.GetInputCollection())
                               : LoadStrategiesFromFolder(multiTesterPage.GetInputFolder());

                // An empty result, for example a folder with no .xml files, logs a message and
                // sets the button back to Stop, because the click had already switched it to
                // Start. The options stay enabled.
                if (input.Count() > 0)
                {
                    // Disabling the options and the side bar and broadcasting MultipleBacktest are
                    // all undone in MultiTesterService_ServiceReady.
                    multiTesterPage.SetOptionsEnabled(false);
                    multiTesterPage.DisableSideBar(BusyStatus.MultipleBacktest);
                    statusMessageEventArgs = new StrategyBusyEventArgs("Repository", BusyStatus.MultipleBacktest);
                    eventAggregator.OnStrategyBusyChanged(statusMessageEventArgs);

                    multiTesterPage.AppendLog(string.Format(translationManager.T("Interface", "Loaded {0} strategies."), input.Count()));
                    multiTesterPage.AppendLog("");

                    // The service receives the result of Clone instead of the shared settings
                    // object, which GetSettingsFromView keeps overwriting.
                    multiTesterService.Start(input, settings.MultiTesterSettings.Clone());
                }
                else
                {
                    multiTesterPage.AppendLog(translationManager.T("Interface", "Cannot load strategies."));
                    multiTesterPage.SetStartStopButton(StartStopStatus.Stop);
                }
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, input, statusMessageEventArgs);
                throw;
            }
        }

        /// <summary>
        ///     Loads the strategies from a folder and returns the array of them.
        /// </summary>
        private IStrategy[] LoadStrategiesFromFolder(string folderPath)
        {
            try
            {
                // Each *.xml file is parsed and converted to a strategy, and null strategies are
                // dropped. For example, five files where one yields null give four strategies. An
                // exception from either step is rethrown, so one failing file aborts the whole
                // load.
                return ioHelper.DirectoryGetFiles(folderPath, "*.xml").Select(LoadXmlDocument).Select(LoadStrategy)
                                  .Where(strategy => strategy != null).ToArray();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, folderPath);
                throw;
            }
        }

        /// <summary>
        ///     Loads the strategies from a collection and returns the array of them.
        ///     If the collection is not loaded, it reads the collection file from the strategies folder.
        /// </summary>
        private IStrategy[] LoadStrategiesFromCollection(string inputCollectionOrPath)
        {
            string path = null;
            try
            {
                // A name of a collection that is already loaded is served from memory. Any other
                // value is treated as a file name in the strategies directory with ".coll"
                // appended. For example, "Best" becomes the strategies path combined with
                // "Best.coll".
                if (collectionsManager.Collections.Contains(inputCollectionOrPath))
                    return collectionsManager.GetStrategiesFromCollection(inputCollectionOrPath);

                // If the value is a rooted path, Path.Combine returns it unchanged, so an absolute
                // path without extension also works here.
                path = Path.Combine(dirStructure.PathStrategies, inputCollectionOrPath + ".coll");
                return collectionsManager.GetStrategiesFromCollectionFile(path);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, inputCollectionOrPath, path);
                throw;
            }
        }

        /// <summary>
        ///     Sets settings to view.
        /// </summary>
        private void SetSettingsToView()
        {
            string[] collectionsList = null, symbols = null;
            try
            {
                // Reporting is switched off while the controls are filled and switched back on at
                // the end of the try block.
                multiTesterPage.IsReportChanges = false;

                // Collections
                collectionsList = GetCollectionsList();
                // The collection list is set only when names exist. The saved input collection is
                // selected only if it is still among those names.
                if (collectionsList != null && collectionsList.Length > 0)
                {
                    multiTesterPage.SetCollectionList(collectionsList);
                    if (collectionsList.Contains(settings.MultiTesterSettings.InputCollection))
                        multiTesterPage.SetInputCollection(settings.MultiTesterSettings.InputCollection);
                }

                // Folder
                if (string.IsNullOrEmpty(settings.MultiTesterSettings.InputFolder))
                    settings.MultiTesterSettings.InputFolder = dirStructure.PathStrategies;
                multiTesterPage.SetStrategiesFolder(settings.MultiTesterSettings.InputFolder);

                // Output
                multiTesterPage.SetOutputCollection(settings.MultiTesterSettings.OutputCollection);

                // Profile
                multiTesterPage.SetProfiles(profileManager.ProfilesNames);
                // The saved profile is selected only if a profile of that name still exists.
                // Otherwise the page keeps its own default.
                if (profileManager.ProfilesNames.Contains(settings.MultiTesterSettings.Profile))
                    multiTesterPage.SetProfile(settings.MultiTesterSettings.Profile);

                // Data Source
                multiTesterPage.SetDataSources(dataSourceManager.DataSourceNames);
                // The data source must be selected before the symbols are fetched, because
                // GetSymbols is called with the page's current data source.
                if (dataSourceManager.DataSourceNames.Contains(settings.MultiTesterSettings.DataSource))
                    multiTesterPage.SetDataSource(settings.MultiTesterSettings.DataSource);

                // Symbol
                symbols = dataSourceManager.GetSymbols(multiTesterPage.GetDataSource());
                // The symbols listed are the ones of the data source the page now shows, not
                // necessarily the saved one.
                multiTesterPage.SetSymbols(symbols);
                if (symbols.Contains(settings.MultiTesterSettings.Symbol))
                    multiTesterPage.SetSymbol(settings.MultiTesterSettings.Symbol);

                // Period
                multiTesterPage.SetPeriod(settings.MultiTesterSettings.Period);

                // Radio buttons
                multiTesterPage.SetIsInputCollection(settings.MultiTesterSettings.IsInputCollection);
                multiTesterPage.SetIsOverrideProfile(settings.MultiTesterSettings.IsOverrideProfile);
                multiTesterPage.SetIsOverrideDataSource(settings.MultiTesterSettings.IsOverrideDataSource);
                multiTesterPage.SetIsOverrideSymbol(settings.MultiTesterSettings.IsOverrideSymbol);
                multiTesterPage.SetIsOverridePeriod(settings.MultiTesterSettings.IsOverridePeriod);
                multiTesterPage.SetIsFulfillCriteria(settings.MultiTesterSettings.IsFulfilCriteria);
                multiTesterPage.SetIsOptimization(settings.MultiTesterSettings.IsOptimization);

                // The sorting method is stored as an index into the page's sorting combo box.
                multiTesterPage.SetSortingMethodIndex(settings.MultiTesterSettings.SortingMethodIndex);

                // Reporting of changes resumes only once every control holds its saved value.
                multiTesterPage.IsReportChanges = true;
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, collectionsList, symbols);
                throw;
            }
        }

        /// <summary>
        ///     Gets settings from view.
        /// </summary>
        private void GetSettingsFromView()
        {
            // Radio buttons
            try
            {
                // This mirrors SetSettingsToView and copies every control into the shared settings
                // object, which the other members read.
                settings.MultiTesterSettings.IsInputCollection = multiTesterPage.GetIsInputCollection();
                settings.MultiTesterSettings.IsOverrideProfile = multiTesterPage.GetIsOverrideProfile();
                settings.MultiTesterSettings.IsOverrideDataSource = multiTesterPage.GetIsOverrideDataSource();
                settings.MultiTesterSettings.IsOverrideSymbol = multiTesterPage.GetIsOverrideSymbol();
                settings.MultiTesterSettings.IsOverridePeriod = multiTesterPage.GetIsOverridePeriod();
                settings.MultiTesterSettings.IsFulfilCriteria = multiTesterPage.GetIsFulfillCriteria();
                settings.MultiTesterSettings.IsOptimization = multiTesterPage.GetIsOptimization();

                // Text boxes
                settings.MultiTesterSettings.InputCollection = multiTesterPage.GetInputCollection();
                // The folder is stored as typed, even when empty. SetValidationMessage then
                // reports it, and the default to the strategies directory applies only at the next
                // SetView.
                settings.MultiTesterSettings.InputFolder = multiTesterPage.GetInputFolder();
                settings.MultiTesterSettings.OutputCollection = multiTesterPage.GetOutputCollection();

                // Combos
                settings.MultiTesterSettings.Profile = multiTesterPage.GetProfile();
                settings.MultiTesterSettings.DataSource = multiTesterPage.GetDataSource();
                settings.MultiTesterSettings.Symbol = multiTesterPage.GetSymbol();
                settings.MultiTesterSettings.Period = multiTesterPage.GetPeriod();

                // Sorting method combo box
                settings.MultiTesterSettings.SortingMethodIndex = multiTesterPage.GetSortingMethodIndex();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }

        /// <summary>
        ///     Initialize the validation messages on the page.
        /// </summary>
        private void SetValidationMessage()
        {
            string validationErrorMessage = null;
            try
            {
                // The checks run in order and a later failure overwrites an earlier message, so
                // only the last failing check is shown. An empty string means no error.
                validationErrorMessage = string.Empty;
                if (settings.MultiTesterSettings.IsInputCollection && string.IsNullOrEmpty(settings.MultiTesterSettings.InputCollection))
                    validationErrorMessage = translationManager.T("Interface", "No input collection.");
                if (string.IsNullOrEmpty(settings.MultiTesterSettings.OutputCollection))
                    validationErrorMessage = translationManager.T("Interface", "No output collection.");
                if (!settings.MultiTesterSettings.IsInputCollection && string.IsNullOrEmpty(settings.MultiTesterSettings.InputFolder))
                    validationErrorMessage = translationManager.T("Interface", "No input folder.");
                // For example, with collection input selected and both names empty strings, "No
                // output collection" is set first. The equality check then overwrites it, because
                // "" equals "". If one name is null and the other empty, the names do not compare
                // equal.
                if (settings.MultiTesterSettings.IsInputCollection && settings.MultiTesterSettings.InputCollection == settings.MultiTesterSettings.OutputCollection)
                    validationErrorMessage = translationManager.T("Interface", "Input and Output collections cannot be equal.");

                multiTesterPage.SetValidationErrorMessage(validationErrorMessage);
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, validationErrorMessage);
                throw;
            }
        }

        /// <summary>
        ///     Gets collections list.
        /// </summary>
        private string[] GetCollectionsList()
        {
            // Declared outside the try so the catch block can publish the partial list, the
            // enumerator and the current name.
            List<string> output = null;
            List<string>.Enumerator enumerator = default(List<string>.Enumerator);
            string current = null;
            try
            {
                // Get files from strategies folder
                var task = Task<List<string>>.Factory.StartNew(GetCollectionFileNames);
                task.Wait();

                // Loaded collection names come first, then file names not already present, and the
                // order is kept. For example, loaded names A and B and files B and C give A, B, C.
                output = new List<string>();
                output.AddRange(collectionsManager.Collections);
                enumerator = task.Result.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        if (!output.Contains(current))
                            output.Add(current);
                    }
                }
                finally
                {
                    // The finally block disposes the enumerator even if Contains or Add throws.
                    enumerator.Dispose();
                }
                return output.ToArray();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this, output, enumerator, current);
                throw;
            }
        }

        /// <summary>
        ///     Handles the ProfilesListChanged event of profile manager.
        /// </summary>
        private void ProfileManager_ProfilesListChanged(object sender, EventArgs e)
        {
            string prevProfileName = null;
            try
            {
                // The selected profile is kept across a profile list change if a profile of that
                // name still exists. Otherwise the page's default applies.
                prevProfileName = multiTesterPage.GetProfile();
                multiTesterPage.SetProfiles(profileManager.ProfilesNames);

                if (profileManager.ProfilesNames.Contains(prevProfileName))
                    multiTesterPage.SetProfile(prevProfileName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, prevProfileName);
                throw;
            }
        }

        /// <summary>
        ///     Invokes on data source name list has changed
        /// </summary>
        private void DataSourceManager_DataSourcesListChanged(object sender, EventArgs e)
        {
            string prevSelectedDataSourceName = null;
            try
            {
                // The selected data source is kept across a list change if a source of that name
                // still exists.
                prevSelectedDataSourceName = multiTesterPage.GetDataSource();
                multiTesterPage.SetDataSources(dataSourceManager.DataSourceNames);

                if (dataSourceManager.DataSourceNames.Contains(prevSelectedDataSourceName))
                    multiTesterPage.SetDataSource(prevSelectedDataSourceName);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, prevSelectedDataSourceName);
                throw;
            }
        }

        /// <summary>
        ///     Invokes when symbols list has changed.
        /// </summary>
        private void DataSourceManager_SymbolsListChanged(object sender, DataSourceChangedEventArgs e)
        {
            string prevSymbol = null;
            string[] symbols = null;
            try
            {
                // The list is refreshed only when the event names the data source selected in
                // the view.
                if (e.DataSourceName != multiTesterPage.GetDataSource())
                    return;
                prevSymbol = multiTesterPage.GetSymbol();
                // The event's data source name is used here, which the check above made equal to
                // the page's current selection.
                symbols = dataSourceManager.GetSymbols(e.DataSourceName);
                multiTesterPage.SetSymbols(symbols);

                // The selected symbol is restored only if the new list still contains it.
                if (symbols.Contains(prevSymbol))
                    multiTesterPage.SetSymbol(prevSymbol);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, prevSymbol, symbols);
                throw;
            }
        }

        /// <summary>
        ///     Invokes when the progress of the backtest has changed.
        /// </summary>
        private void MultiTesterService_ProgressChanged(object sender, ProgressNumberEventArgs e)
        {
            try
            {
                // The service's value is passed to the page without scaling or checks.
                multiTesterPage.UpdateProgress(e.Progress);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        ///     Invokes when the calculated number of strategies has changed.
        /// </summary>
        private void MultiTesterService_CalculatedChanged(object sender, ProgressNumberEventArgs e)
        {
            try
            {
                // The count of strategies calculated so far is shown as the service reports it.
                multiTesterPage.UpdateCalculated(e.Progress);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        ///     Invokes when the collected number of strategies has changed.
        /// </summary>
        private void MultiTesterService_CollectedChanged(object sender, ProgressNumberEventArgs e)
        {
            try
            {
                // The count of strategies collected so far is shown as the service reports it.
                multiTesterPage.UpdateCollected(e.Progress);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        ///     Appends a message to the log of the page.
        /// </summary>
        private void MultiTesterService_MessageLogged(object sender, TextMessageEventArgs e)
        {
            try
            {
                // Service messages are appended to the log without translation, unlike the
                // presenter's own messages, which go through the translation manager.
                multiTesterPage.AppendLog(e.Message);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        ///     Invokes when the optimization progress has changed.
        /// </summary>
        private void MultiTesterService_OptimizationProgressChanged(object sender, ProgressNumberEventArgs e)
        {
            try
            {
                // The optimization progress counter is updated separately from the overall
                // progress.
                multiTesterPage.UpdateOptimizationProgress(e.Progress);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        ///     Invokes when MultiTesterService is Ready.
        /// </summary>
        private void MultiTesterService_ServiceReady(object sender, EventArgs e)
        {
            StrategyBusyEventArgs statusMessageEventArgs = null;
            try
            {
                // This undoes StartMultiTester's changes: options on, busy status back to Ready,
                // side bar on. It also re-enables the button disabled by a stop click.
                multiTesterPage.SetOptionsEnabled(true);
                statusMessageEventArgs = new StrategyBusyEventArgs("Repository", BusyStatus.Ready);
                eventAggregator.OnStrategyBusyChanged(statusMessageEventArgs);
                multiTesterPage.EnableSideBar();

                multiTesterPage.SetStartStopButton(StartStopStatus.Stop);
                multiTesterPage.SetStartStopButtonEnable(true);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, sender, e, statusMessageEventArgs);
                throw;
            }
        }

        /// <summary>
        ///     Loads an Xml document.
        /// </summary>
        private XmlDocument LoadXmlDocument(string path)
        {
            try
            {
                // Exceptions are published with the file path and rethrown, so one unreadable file
                // ends the whole folder load.
                return ioHelper.LoadXmlDocument(path);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, path);
                throw;
            }
        }

        /// <summary>
        ///     Loads a strategy from an Xml document.
        /// </summary>
        private IStrategy LoadStrategy(XmlDocument xmlDocument)
        {
            try
            {
                // A null result is allowed here, because LoadStrategiesFromFolder filters it out.
                return strategyManager.LoadStrategyFromXml(xmlDocument, "Strategy");
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex, this, xmlDocument);
                throw;
            }
        }

        /// <summary>
        ///     Gets the names of the collection files in the strategies folder.
        /// </summary>
        private List<string> GetCollectionFileNames()
        {
            try
            {
                // The extension is stripped, so the names match what LoadStrategiesFromCollection
                // expects: it appends ".coll" to them again in the strategies directory.
                return ioHelper.DirectoryGetFiles(dirStructure.PathStrategies, "*.coll")
                                  .ToList().Select(Path.GetFileNameWithoutExtension).ToList();
            }
            catch (Exception e)
            {
                ExceptionManager.Publish(e, this);
                throw;
            }
        }
    }
}
