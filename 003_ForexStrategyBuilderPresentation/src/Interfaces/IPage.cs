/*
 * Defines the contract every page shares: name and region for placement, flags for saving and
 * containment, an optional container page, and a theme and translation manager.
 */
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface. For all the pages.
    /// </summary>
    public interface IPage
    {
        string PageName { get; set; }

        string RegionName { get; set; }

        bool IsSavable { get; set; }
        
        bool IsContainer { get; set; }

        IPage ContainerPage { get; set; }

        string SubPageName { get; set; }

        ITheme Theme { get; set; }

        ITranslationManager Tm { get; set; }

        /// <summary>
        /// Takes the same untyped pageDto that IPageFactory.GetPage receives.
        /// </summary>
        void ActivatePage(object pageDto);

        /// <summary>
        /// Takes the control whose contents are to be translated, so a single container can be
        /// handled on its own.
        /// </summary>
        void TranslateControl(Control container);

        void OnClosing();

        void Dispose();
    }
}
