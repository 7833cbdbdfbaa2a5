using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// The Interface for the Journal Page 
    /// </summary>
    public interface IJournalPage
    {
        /// <summary>
        /// Updates the Journal panel
        /// </summary>
        /// <param name="dataSet">Bar data</param>
        /// <param name="statsBuffer">Statistics data</param>
        /// <param name="profile">Profile</param>
        void UpdateJournal(IDataSet dataSet, IStatsBuffer statsBuffer, IProfile profile);
    }
}
