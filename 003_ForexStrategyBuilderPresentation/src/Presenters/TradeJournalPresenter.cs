/*
 * Keeps a trade journal page filled with journal records. When a view is attached, it first
 * appends every record the journal service returns, then listens for newly posted records on the
 * event aggregator and appends each one. Records with the currency icon are checked for a
 * "Balance" figure, and such a record is skipped when that text equals the balance from the
 * previous currency record that had one. Closing the view detaches the handler and drops the page
 * reference, and every method logs any exception through ExceptionManager and rethrows it.
 */
using ForexStrategyBuilder.Infrastructure;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEnums;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    /// <summary>
    /// A presenter for TradeJournalPage.
    /// </summary>
    public class TradeJournalPresenter : ITradeJournalPeresenter
    {
        #region Fields

        private readonly IEventAggregator aggregator;
        private readonly IJournalService journal;
        private ITradeJournalPage tradeJournalPage;
        /// <summary>
        /// Balance text of the last currency record that contained one. It starts empty and
        /// View_Closing does not reset it, so the value carries over to a later SetView.
        /// </summary>
        private string lastBalance = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TradeJournalPresenter class.
        /// </summary>
        /// <param name="eventAggregator">An event aggregator object</param>
        /// <param name="journalService">An journal service object</param>
        public TradeJournalPresenter(IEventAggregator eventAggregator, IJournalService journalService)
        {
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            if (journalService == null) throw new ArgumentNullException("journalService");
            aggregator = eventAggregator;
            journal = journalService;
        }

        #endregion

        #region ITradeJournalPeresenter

        /// <summary>
        /// Sets the view for the presenter.
        /// </summary>
        /// <param name="journalPage">A trade journal page</param>
        public void SetView(ITradeJournalPage journalPage)
        {
            try
            {
                if (journalPage == null) throw new ArgumentNullException("journalPage");
                tradeJournalPage = journalPage;
                // The stored history is appended before the live handler is attached, so the page
                // gets existing records first and posted ones after.
                UpdateAllRecords();
                aggregator.JournalRecordPosted += AppendNewRecord;
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, journalPage);
                throw;
            }
        }

        /// <summary>
        /// Handle the view's closing event.
        /// </summary>
        public void View_Closing()
        {
            try
            {
                // The handler is removed before the page is cleared, so this presenter no longer
                // forwards records to a null page.
                aggregator.JournalRecordPosted -= AppendNewRecord;
                tradeJournalPage = null;
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this);
                throw;
            }
        }

        #endregion ITradeJournalPeresenter

        #region Event Handlers

        private void AppendNewRecord(object sender, JournalRecordEventArgs e)
        {
            string balance = null;
            try
            {
                // Only currency-icon records go through the balance check; all other records are
                // always appended.
                if (e.Record.Icon == JournalIcons.Currency)
                {
                    balance = GetPerformanceInfo(e.Record.Message);
                    // Example: a record with "Balance 1000.50" is appended and remembered, and a
                    // following one with the same text returns early. A currency record with no
                    // match gives an empty string and is appended without touching lastBalance.
                    if (balance != string.Empty && SetPerformanceInfo(balance))
                    {
                        return;
                    }
                }
                tradeJournalPage.AppendReccord(e.Record);
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, sender, e, balance);
                throw;
            }
        }

        #endregion

        #region Private methods

        private string GetPerformanceInfo(string message)
        {
            Match match = null;
            try
            {
                // Captures digits after "Balance ", optionally followed by one '.' or ',' and more
                // digits. For example, "Balance 1234,56 USD" yields "1234,56"; the text is
                // compared as is, so "1000.5" and "1000.50" count as different.
                var regex = new Regex(@"Balance (?<balance>\d+([\.,]\d+)?)");
                match = regex.Match(message);
                if (!match.Success)
                {
                    return string.Empty;
                }
                // Substitutes the named group, so only the number is returned, not the word
                // "Balance".
                return match.Result("${balance}");
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, message, match);
                throw;
            }
        }

        private bool SetPerformanceInfo(string balance)
        {
            try
            {
                // Compares with the previous value and then always stores the new one, so true
                // means the balance is unchanged since the last call.
                var result = balance == lastBalance;
                lastBalance = balance;
                return result;
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, balance);
                throw;
            }
        }

        private void UpdateAllRecords()
        {
            IEnumerator<JournalRecord> enumerator = null;
            JournalRecord current = null;
            try
            {
                // The using block disposes the enumerator even when appending a record throws.
                using (enumerator = journal.GetRecords().GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        tradeJournalPage.AppendReccord(current);
                    }
                }
            }
            catch (Exception exception)
            {
                // Log the exception and throw it
                ExceptionManager.Publish(exception, this, enumerator, current);
                throw;
            }
        }

        #endregion
    }
}
