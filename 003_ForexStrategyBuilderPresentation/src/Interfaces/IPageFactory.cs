/*
 * Builds pages by name and coordinates navigation. GetPage makes an IPage from a name and an
 * untyped pageDto, optionally inside a container page. NavigateToPage and ClosePage address a page
 * by name and region. Each On method has a same-named event below; NavigateToPage and ClosePage
 * correspond to PageNavigationRequest and ClosePageRequest.
 */
using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Events;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface, defining the methods that the factory is capable of.
    /// </summary>
    public interface IPageFactory
    {
        IPage GetPage(string pageName, object pageDto);

        /// <summary>
        /// Same as the two-argument overload, but it also receives the containing IPage.
        /// </summary>
        IPage GetPage(string pageName, object pageDto, IPage containerPage );

        void NavigateToPage(string pageName, string regionName, object pageDto);

        void ClosePage(string pageName, string regionName);

        void OnMainFormShown(object sender, EventArgs e);

        /// <summary>
        /// Takes the WinForms FormClosingEventArgs, whose Cancel flag can stop the close. The
        /// MainFormClosing event carries the same type.
        /// </summary>
        void OnMainFormClosing(object sender, FormClosingEventArgs e);

        /// <summary>
        /// These notifications carry a page or strategy name and the total number of pages.
        /// </summary>
        void OnSelectedPageChanged(string pageName, int totalPages);

        void OnPageClosed(string pageName, int totalPages);

        void OnStrategyPageCreated(string strategyName, int totalPages);

        void OnNoneStrategyPageCreated(string pageName, int totalPages);

        void OnLowerRegionPageShown(string pageName);

        void OnClosingAuxiliaryPage(string pageName);

        /// <summary>
        /// The only On method that takes PageNavigationEventArgs directly instead of plain values.
        /// </summary>
        void OnAuxiliaryPageChanged(PageNavigationEventArgs e);

        void OnMainFormClosed();

        /// <summary>
        /// Navigation and page events all use PageNavigationEventArgs. Only the three main form
        /// events use EventArgs or FormClosingEventArgs.
        /// </summary>
        event EventHandler<PageNavigationEventArgs> PageNavigationRequest;

        event EventHandler<PageNavigationEventArgs> ClosePageRequest;

        event EventHandler<PageNavigationEventArgs> SelectedPageChanged;

        event EventHandler<PageNavigationEventArgs> PageClosed;

        event EventHandler<PageNavigationEventArgs> StrategyPageCreated;

        event EventHandler<PageNavigationEventArgs> NoneStrategyPageCreated;

        event EventHandler<PageNavigationEventArgs> LowerRegionPageShown;

        event EventHandler<PageNavigationEventArgs> ClosingAuxiliaryPage;
        
        event EventHandler<PageNavigationEventArgs> AuxiliaryPageChanged;

        event EventHandler<EventArgs> MainFormShown;

        event EventHandler<FormClosingEventArgs> MainFormClosing;

        event EventHandler<EventArgs> MainFormClosed;
    }
}
