using System.Drawing;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface, defining the visual methods that should be available to the main form presenter.
    /// </summary>
    public interface IMainForm
    {
        string Title
        {
            set;
        }

        /// <summary>
        /// Takes the control that fills the main form's client area.
        /// </summary>
        object Content
        {
            set;
        }

        Size MainFormNormalStateSize { set; }

        /// <summary>
        /// Read-only, so the presenter can bound the normal-state size it stores.
        /// </summary>
        Size MaxWindowTrackSize { get; }

        void CloseForm();
    }
}
