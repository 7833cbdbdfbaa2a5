using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.TraderEntities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Connection Status Panel
    /// </summary>
    public interface IConnectionStatusPanel
    {
        /// <summary>
        /// Sets the parent control
        /// </summary>
        Control Parent { set; }

        /// <summary>
        /// Dock style
        /// </summary>
        DockStyle Dock { set; }

        /// <summary>
        /// Strategy name
        /// </summary>
        string StrategyName { set; }

        /// <summary>
        /// Appends a new record
        /// </summary>
        /// <param name="record"></param>
        void AppendReccord(JournalRecord record);

        /// <summary>
        /// Clears alls records
        /// </summary>
        void ClearRecords();

        /// <summary>
        /// Closes the control
        /// </summary>
        void CloseControl();

        /// <summary>
        /// Releases the panel's resources; the member is declared here so callers holding only this
        /// interface can dispose the panel without casting to the concrete control.
        /// </summary>
        void Dispose();
    }
}
