/*
 * Moves trade-related settings between the application settings and a trade settings page. SetView
 * copies seven stored values into the page, and View_Closing copies the same seven back from the
 * page and then saves them through the settings manager. SetView must run before View_Closing,
 * because the page reference it stores is what closing reads from. Each method logs any exception
 * through ExceptionManager and rethrows it.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// A presenter for TradeSettingsPage.
    /// </summary>
    public class TradeSettingsPresenter : ITradeSettingsPresenter
    {
        #region Fields

        private readonly ISettings appSettings;
        private readonly ISettingsManager appSettingsManager;
        /// <summary>
        /// Assigned only in SetView and read in View_Closing; it stays null until SetView succeeds.
        /// </summary>
        private ITradeSettingsPage settingsPage;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TradeSettingsPresenter class.
        /// </summary>
        /// <param name="settings">A settings object</param>
        /// <param name="settingsManager">A settings manager object</param>
        public TradeSettingsPresenter(ISettings settings, ISettingsManager settingsManager)
        {
            if (settings == null) throw new ArgumentNullException("settings");
            if (settingsManager == null) throw new ArgumentNullException("settingsManager");
            appSettings = settings;
            appSettingsManager = settingsManager;
        }

        #endregion

        #region ITradeSettingsPresenter

        /// <summary>
        /// Sets the view for the presenter.
        /// </summary>
        /// <param name="tradeSettingsPage">A trade settings page</param>
        /// <param name="pageDto">A page data</param>
        public void SetView(ITradeSettingsPage tradeSettingsPage, object pageDto)
        {
            try
            {
                if (tradeSettingsPage == null) throw new ArgumentNullException("tradeSettingsPage");
                settingsPage = tradeSettingsPage;
                // IsReportChanges stays false while the seven stored values are pushed into the
                // page and is set true only after the last one is assigned.
                settingsPage.IsReportChanges = false;

                // If a settings field is added, it must be copied here and written back in
                // View_Closing, or its edits are not saved.
                settingsPage.LongTradeLogicPrice = appSettings.LongTradeLogicPrice;
                settingsPage.BarCloseAdvance = appSettings.BarCloseAdvance;
                settingsPage.IsAutoSlippage = appSettings.IsAutoSlippage;
                settingsPage.SlippageEntryOrders = appSettings.SlippageEntryOrders;
                settingsPage.SlippageExitOrders = appSettings.SlippageExitOrders;
                settingsPage.IsTradeJournalShowSystemMessages = appSettings.IsTradeJournalShowSystemMessages;
                settingsPage.TradeJournalLength = appSettings.TradeJournalLength;

                settingsPage.IsReportChanges = true;
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, tradeSettingsPage, pageDto);
                throw;
            }
        }

        /// <summary>
        /// Handles the view's closing event.
        /// </summary>
        public void View_Closing()
        {
            try
            {
                // Every page value is written back unconditionally, whether or not the user
                // changed it.
                appSettings.LongTradeLogicPrice = settingsPage.LongTradeLogicPrice;
                appSettings.BarCloseAdvance = settingsPage.BarCloseAdvance;
                appSettings.IsAutoSlippage = settingsPage.IsAutoSlippage;
                appSettings.SlippageEntryOrders = settingsPage.SlippageEntryOrders;
                appSettings.SlippageExitOrders = settingsPage.SlippageExitOrders;
                appSettings.IsTradeJournalShowSystemMessages = settingsPage.IsTradeJournalShowSystemMessages;
                appSettings.TradeJournalLength = settingsPage.TradeJournalLength;
                // Saving comes after all seven assignments, so the persisted settings include
                // every value taken from the page.
                appSettingsManager.SaveSettings();
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        /// <summary>
        /// On settings changed.
        /// </summary>
        public void SettingsChanged()
        {
            try
            {
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        #endregion
    }
}
