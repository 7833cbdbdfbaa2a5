using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// About Box Form Interface.
    /// </summary>
    public interface IAboutBox
    {
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <returns></returns>
        DialogResult ShowDialog();
    }
}
