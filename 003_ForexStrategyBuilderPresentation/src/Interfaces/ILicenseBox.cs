using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the License dialog
    /// </summary>
    public interface ILicenseBox
    {
        /// <summary>
        /// Shows the licence dialog modally; the result tells how the user closed it.
        /// </summary>
        DialogResult ShowDialog();
    }

}
