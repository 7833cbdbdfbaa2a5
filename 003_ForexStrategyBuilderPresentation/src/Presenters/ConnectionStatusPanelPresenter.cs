/*
 * Shows the connection journal records of one selected strategy in a status panel. The constructor
 * subscribes to the service's ConnectionStatusChanged event, and CloseControl removes that
 * subscription and drops the panel. SetView has to assign the panel before SetStrategyName or a
 * matching record event uses it. SetStrategyName clears the panel and reloads every stored record
 * for the new name, while each later event appends only records whose StrategyName matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using f = ForexStrategyBuilder;
using tE = ForexStrategyBuilder.Infrastructure.TraderEntities;
using ForexStrategyBuilder.Infrastructure.TraderEvents;
using pIL = ForexStrategyBuilder.Infrastructure.TraderInterfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class ConnectionStatusPanelPresenter : IConnectionStatusPanelPresenter
    {
        #region ConnectionStatusPanelPresenter attributes declaration
        private string strategyName;
        private readonly IConnectionStatusService connectionStatusService;
        private f.Presentation.Interfaces.IConnectionStatusPanel connectionStatusPanel;
        #endregion ConnectionStatusPanelPresenter attributes declaration

        #region ConnectionStatusPanelPresenter constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ConnectionStatusPanelPresenter(IConnectionStatusService statusService)
        {
            if (statusService == null)
            {
                throw new ArgumentNullException("statusService");
            }
            this.connectionStatusService = statusService;
            // Subscribing in the constructor means the handler can run before SetView has assigned
            // the panel.
            statusService.ConnectionStatusChanged += new EventHandler<JournalRecordEventArgs>(this.StatusService_ConnectionStatusChanged);
        }
        #endregion ConnectionStatusPanelPresenter constructor

        #region ConnectionStatusPanelPresenter members

        public void SetView(f.Presentation.Components.ConnectionStatusPanel connectionStatusPanel)
        {
            try
            {
                this.connectionStatusPanel = connectionStatusPanel;
            }
            catch (Exception fsbException)
            {
                f.Infrastructure.ExceptionManager.Publish(fsbException, this, connectionStatusPanel);
                throw;
            }
        }

        /// <summary>
        /// Sets the selected strategy name.
        /// </summary>
        /// <param name="name"></param>
        public void SetStrategyName(string name)
        {
            try 
            {
                // The name is stored before the reload, because the reload's query filters records
                // by this field.
                this.strategyName = name;
                this.ConnectionStatusChanged();
            }
            catch (Exception fsbException)
            {
                f.Infrastructure.ExceptionManager.Publish(fsbException, this, name);
                throw;
            }
        }

        /// <summary>
        /// Clears all references the Presentation Layer.
        /// </summary>
        public void CloseControl()
        {
            try
            {
                // Removal works with a newly created delegate, because delegates compare equal
                // when they have the same target and method.
                this.connectionStatusService.ConnectionStatusChanged -= new EventHandler<JournalRecordEventArgs>(this.StatusService_ConnectionStatusChanged);
                this.connectionStatusPanel = null;
            }
            catch (Exception fsbException)
            {
                f.Infrastructure.ExceptionManager.Publish(fsbException, this);
                throw;
            }
        }
        #endregion ConnectionStatusPanelPresenter members

        #region Helper Methods
        /// <summary>
        /// Reloads the panel with the records of the selected strategy.
        /// </summary>
        private void ConnectionStatusChanged()
        {
            System.Collections.Generic.IEnumerator<tE.JournalRecord> enumerator = null;
            tE.JournalRecord current = null;
            try
            {
                this.connectionStatusPanel.ClearRecords();
                // Records are filtered by plain string equality on StrategyName; if none match,
                // the panel is left empty after ClearRecords.
                enumerator = (from record in this.connectionStatusService.GetRecords()
                  where record.StrategyName == this.strategyName
                  select record).GetEnumerator();
                try
                {
                    // The manual MoveNext loop with Dispose in finally behaves like a foreach
                    // loop, and it keeps the enumerator and the current record in locals so they
                    // can be passed to the exception publisher.
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        this.connectionStatusPanel.AppendReccord(current);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
            }
            catch (Exception fsbException)
            {
                f.Infrastructure.ExceptionManager.Publish(fsbException, this, enumerator, current);
                throw;
            }
        }
        #endregion

        #region Event invokation
        /// <summary>
        /// A new record is added in the connection status service.
        /// </summary>
        private void StatusService_ConnectionStatusChanged(object sender, JournalRecordEventArgs e)
        {
            try
            {
                // A record for another strategy is ignored, and the panel is never cleared here,
                // so matching records build up until the next SetStrategyName.
                if (e.Record.StrategyName == this.strategyName)
                {
                    this.connectionStatusPanel.AppendReccord(e.Record);
                }
            }
            catch (Exception fsbException)
            {
                f.Infrastructure.ExceptionManager.Publish(fsbException, this, sender, e);
                throw;
            }
        }
        #endregion
    }
}
