using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Events;
using ForexStrategyBuilder.Presentation.Interfaces;
using Unity;

namespace ForexStrategyBuilder.Presentation
{
    /// <summary>
    /// Creates pages from the Unity container and acts as a central event hub, so pages and the
    /// main window can talk to each other without holding direct references. Every raise method
    /// copies the handler into a local before the null check, so a listener removed on another
    /// thread between the check and the call cannot cause a NullReferenceException.
    /// </summary>
    public class PageFactory : IPageFactory
    {
        private readonly IUnityContainer _container;
        private readonly IThemeManager _themeManager;
        private readonly ITranslationManager _translationManager;

        /// <summary>
        ///     Raise an event when the main form is shown
        /// </summary>
        public event EventHandler<EventArgs> MainFormShown;

        /// <summary>
        ///     Raise an event when the main form is closing
        /// </summary>
        public event EventHandler<FormClosingEventArgs> MainFormClosing;

        /// <summary>
        ///     Ctor of the Page Factory
        /// </summary>
        /// <param name="container">Unity container</param>
        /// <param name="themeManager">ThemeManager</param>
        /// <param name="translationManager">The translation manager</param>
        public PageFactory(IUnityContainer container, IThemeManager themeManager, ITranslationManager translationManager)
        {
            // All three dependencies are checked here so that a missing registration fails at
            // construction rather than at the first GetPage call.
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }
            if (translationManager == null)
            {
                throw new ArgumentNullException("translationManager");
            }
            _container = container;
            _themeManager = themeManager;
            _translationManager = translationManager;
        }

        /// <summary>
        /// Event to raise for page navigation
        /// </summary>
        public event EventHandler<PageNavigationEventArgs> PageNavigationRequest;

        /// <summary>
        /// Event to raise when a page needs to be closed
        /// </summary>
        public event EventHandler<PageNavigationEventArgs> ClosePageRequest;

        /// <summary>
        /// Event to raise when a page tab is selected
        /// </summary>
        public event EventHandler<PageNavigationEventArgs> SelectedPageChanged;

        /// <summary>
        /// Event to raise when a page is closed
        /// </summary>
        public event EventHandler<PageNavigationEventArgs> PageClosed;

        /// <summary>
        /// Event to raise when a new strategy page is created
        /// </summary>
        public event EventHandler<PageNavigationEventArgs> StrategyPageCreated;

        /// <summary>
        /// Event to raise when a new none strategy page is created
        /// </summary>
        public event EventHandler<PageNavigationEventArgs> NoneStrategyPageCreated;

        /// <summary>
        /// Event to raise when a new page is created in the lower region
        /// </summary>
        public event EventHandler<PageNavigationEventArgs> LowerRegionPageShown;

        /// <summary>
        /// Event to raise when an auxiliary page in the lower region is being closed
        /// </summary>
        public event EventHandler<PageNavigationEventArgs> ClosingAuxiliaryPage;

        /// <summary>
        /// Event to raise when an auxiliary page in the lower region opened or activated
        /// </summary>
        public event EventHandler<PageNavigationEventArgs> AuxiliaryPageChanged;

        /// <summary>
        /// Occurs when the MainForm is closed
        /// </summary>
        public event EventHandler<EventArgs> MainFormClosed;

        /// <summary>
        /// Use the GetPage method to obtain an instance of a page registered in the Unity Container
        /// </summary>
        /// <param name="pageName">The unique page name used in the Unity container</param>
        /// <param name="pageDto">The Page Data Transfer Object (DTO)</param>
        /// <returns>An instance of a page registered in the Unity container</returns>
        public IPage GetPage(string pageName, object pageDto)
        {
            // Without a container page the resolved page gets null as its ContainerPage, which
            // marks it as a top-level page rather than one shown inside a middle-region page.
            return GetPage(pageName, pageDto, null);
        }

        /// <summary>
        /// Use the GetPage method to obtain an instance of a page registered in the Unity Container
        /// </summary>
        /// <param name="pageName">The unique page name used in the Unity container</param>
        /// <param name="pageDto">The Page Data Transfer Object (DTO)</param>
        /// <param name="containerPage">A container page from the middle region</param>
        /// <returns>An instance of a page registered in the Unity container</returns>
        public IPage GetPage(string pageName, object pageDto, IPage containerPage)
        {
            // Resolution is by registration name only, so each page type must be registered under
            // a unique name; every call returns whatever lifetime the registration gives, usually
            // a new instance.
            IPage sbpage = _container.Resolve<IPage>(pageName);
            sbpage.Theme = _themeManager.Theme;
            sbpage.Tm = _translationManager;
            sbpage.ContainerPage = containerPage;
            // ActivatePage runs last so the page already has its theme, translations and container
            // page when it reads the DTO and builds its controls; moving it earlier would let
            // activation see unset values.
            sbpage.ActivatePage(pageDto);
            return sbpage;
        }

        /// <summary>
        /// Navigcate to a particular page, create page instance if neccessary
        /// </summary>
        /// <param name="pageName">The unique page name used in the Unity container</param>
        /// <param name="regionName">The name of the region</param>
        /// <param name="pageDto">The Page Data Transfer Object (DTO)</param>
        public void NavigateToPage(string pageName, string regionName, object pageDto)
        {
            // Navigation is only requested here, and the subscribed listener decides whether to
            // create or reuse the page. With no subscriber the request is silently dropped.
            EventHandler<PageNavigationEventArgs> pageNavigationRequest = PageNavigationRequest;
            if (pageNavigationRequest != null)
            {
                // The sender is null, so listeners must take everything they need from the event
                // args.
                pageNavigationRequest(null, new PageNavigationEventArgs(pageName, regionName, pageDto));
            }
        }

        /// <summary>
        /// Close specified page, remove page instance from the region if available
        /// </summary>
        /// <param name="pageName">The unique page name used in the Unity container</param>
        /// <param name="regionName">The name of the region</param>
        public void ClosePage(string pageName, string regionName)
        {
            // As with navigation, closing is only requested, and nothing happens when no listener
            // is attached.
            EventHandler<PageNavigationEventArgs> closePageRequest = ClosePageRequest;
            if (closePageRequest != null)
            {
                // This constructor leaves the DTO out, since closing needs only the page and
                // region names.
                closePageRequest(null, new PageNavigationEventArgs(pageName, regionName));
            }
        }

        /// <summary>
        /// Raises the MainFormShown event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        public void OnMainFormShown(object sender, EventArgs e)
        {
            EventHandler<EventArgs> mainFormShown;
            mainFormShown = MainFormShown;
            if (mainFormShown != null)
            {
                mainFormShown(sender, e);
            }
        }

        /// <summary>
        /// Raises MainFormClosing event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs" /> instance containing the event data.</param>
        public void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            // Handlers receive the original FormClosingEventArgs, so any listener can set Cancel
            // to stop the main form from closing; the last handler to set it decides the result.
            EventHandler<FormClosingEventArgs> mainFormClosing;
            mainFormClosing = MainFormClosing;
            if (mainFormClosing != null)
            {
                mainFormClosing(sender, e);
            }
        }

        /// <summary>
        /// Raises SelectedPageChanged event.
        /// </summary>
        /// <param name="pageName">The page name.</param>
        /// <param name="totalPages">The total pages.</param>
        public void OnSelectedPageChanged(string pageName, int totalPages)
        {
            EventHandler<PageNavigationEventArgs> selectedPageChanged;
            PageNavigationEventArgs e;
            selectedPageChanged = SelectedPageChanged;
            // These page events carry no region, so the region name is empty. TotalPages tells
            // listeners how many pages remain, for example 0 after the last page closes.
            e = new PageNavigationEventArgs(pageName, string.Empty) {TotalPages = totalPages};
            if (selectedPageChanged != null)
            {
                selectedPageChanged(null, e);
            }
        }

        /// <summary>
        /// Raises PageClosed event.
        /// </summary>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="totalPages">The total pages.</param>
        public void OnPageClosed(string pageName, int totalPages)
        {
            EventHandler<PageNavigationEventArgs> pageClosed;
            PageNavigationEventArgs e;
            pageClosed = PageClosed;
            // The event args are built even when nobody listens; this is harmless, but it means
            // the allocation happens on every call.
            e = new PageNavigationEventArgs(pageName, string.Empty) {TotalPages = totalPages};
            if (pageClosed != null)
            {
                pageClosed(null, e);
            }
        }

        /// <summary>
        /// Raises StrategyPageCreated event.
        /// </summary>
        /// <param name="strategyName">Name of the strategy.</param>
        /// <param name="totalPages">The total pages.</param>
        public void OnStrategyPageCreated(string strategyName, int totalPages)
        {
            EventHandler<PageNavigationEventArgs> strategyPageCreated;
            PageNavigationEventArgs e;
            strategyPageCreated = StrategyPageCreated;
            // The strategy name is passed in the page-name slot of the event args, so listeners
            // read it from the same property as the other page events.
            e = new PageNavigationEventArgs(strategyName, string.Empty) {TotalPages = totalPages};
            if (strategyPageCreated != null)
            {
                strategyPageCreated(null, e);
            }
        }

        /// <summary>
        /// Raises the event NoneStrategyPageCreated
        /// </summary>
        /// <param name="pageName"></param>
        /// <param name="totalPages"></param>
        public void OnNoneStrategyPageCreated(string pageName, int totalPages)
        {
            EventHandler<PageNavigationEventArgs> noneStrategyPageCreated;
            PageNavigationEventArgs e;
            noneStrategyPageCreated = NoneStrategyPageCreated;
            e = new PageNavigationEventArgs(pageName, string.Empty) {TotalPages = totalPages};
            if (noneStrategyPageCreated != null)
            {
                noneStrategyPageCreated(null, e);
            }
        }

        /// <summary>
        /// Sends an event telling that an auxiliary page in the lower region is being opened
        /// </summary>
        /// <param name="pageName"></param>
        public void OnLowerRegionPageShown(string pageName)
        {
            EventHandler<PageNavigationEventArgs> lowerRegionPageShown;
            PageNavigationEventArgs e;
            lowerRegionPageShown = LowerRegionPageShown;
            // Lower-region events carry no TotalPages, so it keeps its default value.
            e = new PageNavigationEventArgs(pageName, string.Empty);
            if (lowerRegionPageShown != null)
            {
                lowerRegionPageShown(null, e);
            }
        }

        /// <summary>
        /// Sends an event telling that an auxiliary page in the lower region is being closed
        /// </summary>
        /// <param name="pageName"></param>
        public void OnClosingAuxiliaryPage(string pageName)
        {
            EventHandler<PageNavigationEventArgs> closingAuxiliaryPage;
            PageNavigationEventArgs e;
            closingAuxiliaryPage = ClosingAuxiliaryPage;
            e = new PageNavigationEventArgs(pageName, string.Empty);
            if (closingAuxiliaryPage != null)
            {
                closingAuxiliaryPage(null, e);
            }
        }

        /// <summary>
        /// Sends an event telling that an auxiliary page is activated or opened or its main page is selected
        /// </summary>
        /// <param name="arg"></param>
        public void OnAuxiliaryPageChanged(PageNavigationEventArgs arg)
        {
            EventHandler<PageNavigationEventArgs> auxiliaryPageChanged = AuxiliaryPageChanged;
            if (auxiliaryPageChanged != null)
            {
                // The caller's args are forwarded unchanged, so the caller controls which page,
                // region and data listeners see.
                auxiliaryPageChanged(null, arg);
            }
        }

        /// <summary>
        /// Called when [main form closed]
        /// </summary>
        public virtual void OnMainFormClosed()
        {
            EventHandler<EventArgs> mainFormClosed;
            mainFormClosed = MainFormClosed;
            if (mainFormClosed != null)
            {
                // The event carries no data, so EventArgs.Empty is used instead of a new instance.
                mainFormClosed(this, EventArgs.Empty);
            }
        }
    }
}
