using System;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a strategy name and its new document status. </summary>
    public class DocStatusChangedEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the DocStatusChangedEventArgs class. </summary>
        public DocStatusChangedEventArgs(string strategyName, DocStatus docStatus)
        {
            StrategyName = strategyName;
            DocStatus = docStatus;
        }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }

        /// <summary> Document status </summary>
        public DocStatus DocStatus { get; private set; }
    }
}
