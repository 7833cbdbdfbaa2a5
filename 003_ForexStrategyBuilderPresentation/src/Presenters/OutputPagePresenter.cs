/*
 * Mirrors the logger's records on an output page. SetView fills the page with the existing log,
 * scrolls to the end, and then subscribes so that each new record is appended as it is logged.
 * OnPageClosing removes that subscription, and SetView must run before any record event can be
 * handled.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Presenters
{
    public class OutputPagePresenter : IOutputPagePresenter
    {
        #region Private fields
        private readonly ILogger logger;
        private IOutputPage outputPage;
        #endregion

        #region Constructor
        public OutputPagePresenter(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            
            this.logger = logger;
        }
        #endregion

        #region IOutputPagePresenter
        /// <summary>
        /// A null view throws before any state changes or subscription is made.
        /// </summary>
        public void SetView(IOutputPage outputPage)
        {
            if (outputPage == null)
            {
                throw new ArgumentNullException("outputPage");
            }
            
            this.outputPage = outputPage;
            LoadLog();
            this.outputPage.ScrollToEnd();
            // Subscribing after the initial load means records already in the log are added once,
            // by LoadLog, and not again by the handler.
            logger.RecordLogged += OnRecordLogged;
        }
        
        public void OnPageClosing()
        {
            logger.RecordLogged -= OnRecordLogged;
        }
        #endregion

        #region Events handling
        private void OnRecordLogged(object sender, LoggerEventArgs e)
        {
            outputPage.AppendReccord(e.Record);
        }
        #endregion

        #region Auxiliaries
        private void LoadLog()
        {
            // Appends every record returned for LoggerTags.None, in the order GetLog yields them.
            foreach (LoggerRecord record in logger.GetLog(LoggerTags.None))
            {
                outputPage.AppendReccord(record);
            }
        }
        #endregion
    }
}
