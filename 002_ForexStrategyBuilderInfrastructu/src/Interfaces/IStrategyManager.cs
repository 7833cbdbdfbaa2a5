using ForexStrategyBuilder.Infrastructure.Entities;
using System.Collections.Generic;
using System.Xml;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    /// <summary>
    /// The App Strategy Manager.
    /// It keeps an information about applied strategies.
    /// It is possible to run multiple strategies.
    /// </summary>
    public interface IStrategyManager
    {
        #region New Strategy methods
        /// <summary>
        /// Creates a new strategy.
        /// Adds the strategy to the holder.
        /// Initializes it with thestandard environment.
        /// </summary>
        IStrategy GetNewStrategy();
        #endregion

        #region Open methods
        /// <summary>
        /// Opens a strategy from a file by settings paths.
        /// An open file dialog will be activated if the atempted
        /// opening is unsuccessful.
        /// </summary>
        IEnumerable<IStrategy> OpenStrategy(bool b);

        /// <summary>
        /// The method opens a single strategy from file.
        /// </summary>
        IStrategy LoadStrategy(string path);

        /// <summary>
        /// Creates a strategy and sets its properties from XmlDocument.
        /// </summary>
        IStrategy LoadStrategyFromXml(
            XmlDocument xmlDocStrategy, string strategyName);
        #endregion open methods

        #region Save methods
        /// <summary>Saving a strategy with selected filepath and name.</summary>
        bool SaveStrategy(string strategyName);

        /// <summary>
        /// Saves a strategy file. Returns true on success.
        /// </summary>
        bool SaveStrategy(
            string path, ref IStrategy strategy, StrategyFileStats fileStats);

        /// <summary>Saving a strategy with new filepath and name.</summary>
        bool SaveAsStrategy(string strategyName);

        /// <summary>Saving a strategy with new filepath and name.</summary>
        void SaveAsStrategy(IStrategy strategy);
        #endregion Save methods

        /// <summary>
        /// Gets strategy XmlDocument.
        /// Converts properties both manager and strategy to XML.
        /// </summary>
        XmlDocument GetStrategyXmlDocument(string strategyName);

        /// <summary>Makes a basic changes to the strategy before processing.</summary>
        /// <remarks>
        /// This method make general changes to the loaded strategies
        /// to adapt them to the current code base.
        /// Ex. If strategy does not have a name, it is set a name.
        /// </remarks>
        IStrategy CheckStrategyContext(IStrategy strategy);
    }
}
