using System;
using System.Xml;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the xml document of an imported strategy and its name. </summary>
    public class StrategyImportingEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the StrategyImportingEventArgs class. </summary>
        public StrategyImportingEventArgs(XmlDocument xmlDocStrategy, string strategyName)
        {
            XmlDocStrategy = xmlDocStrategy;
            StrategyName = strategyName;
        }

        /// <summary> Strategy xml document </summary>
        public XmlDocument XmlDocStrategy { get; private set; }

        /// <summary> Strategy name </summary>
        public string StrategyName { get; private set; }
    }
}
