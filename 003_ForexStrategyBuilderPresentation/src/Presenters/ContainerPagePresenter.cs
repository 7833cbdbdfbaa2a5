/*
 * Presenter that sits between a container view with a side bar and a page factory that builds the
 * sub-page content. SetView must come first: it stores the view and subscribes to the factory's
 * MainFormClosing event. SubPageChanged turns a page name into a new sub-page from the factory,
 * and OnPageClosing tears everything down. The disposed flag makes sure the current sub-page's
 * OnClosing runs at most once, whichever comes first: a page change, the container closing or the
 * main form closing. Every method writes any exception to Trace and rethrows it.
 */
namespace ForexStrategyBuilder.Presentation.Presenters
{
    using System;
    using System.Windows.Forms;
    using Interfaces;

    /// <summary>
    /// Container Page Presenter.
    /// </summary>
    public class ContainerPagePresenter : IContainerPagePresenter
    {
        private readonly IPageFactory pageFactory;
        /// <summary>
        /// True once the shown sub-page has been sent OnClosing, and false again after new content
        /// is set.
        /// </summary>
        private bool disposed;
        private IContainerPage view;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ContainerPagePresenter(IPageFactory pageFactory)
        {
            if (pageFactory == null)
            {
                throw new ArgumentNullException("pageFactory");
            }

            this.pageFactory = pageFactory;
        }
        #region ContainerPagePresenter methods

        /// <summary>
        /// Sets the Page.
        /// </summary>
        public void SetView(IContainerPage containerPage)
        {
            try
            {
                if (containerPage == null)
                {
                    throw new ArgumentNullException("containerPage");
                }

                view = containerPage;
                pageFactory.MainFormClosing += OnMainFormClosing;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Changes page in the Container
        /// </summary>
        public void SubPageChanged(string knownPageName, object pageDto)
        {
            try
            {
                // "First" always selects the first side-bar item and replaces any sub-page already
                // shown.
                if (knownPageName == "First")
                {
                    knownPageName = view.SideBarItems[0];
                }
                else if (knownPageName == "Current")
                {
                    if (!string.IsNullOrEmpty(view.SubPageName))
                    {
                        // there is already a subpage; no need for a new one
                        return;
                    }

                    // The first side-bar item is used only when no sub-page name is set yet.
                    knownPageName = view.SideBarItems[0];
                }

                // Closes the outgoing sub-page while it is still the view's Content, before it
                // gets replaced.
                UpdateSubPageDisposedState();

                view.SubPageName = knownPageName;
                // The view is passed as the parent page, so the cast throws if the view does not
                // implement IPage.
                view.Content = pageFactory.GetPage(knownPageName, pageDto, (IPage)view);
                disposed = false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Called when the container page is closing.
        /// </summary>
        public void OnPageClosing()
        {
            try
            {
                UpdateSubPageDisposedState();

                // After unsubscribing, a main-form close no longer reaches this presenter once its
                // view is cleared.
                pageFactory.MainFormClosing -= OnMainFormClosing;

                view.Content = null;
                view = null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Is fired when it is know that the Main Window is cloing.
        /// </summary>
        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Does nothing if the close was cancelled or OnPageClosing has already cleared the
                // view.
                if (!e.Cancel && view != null)
                {
                    UpdateSubPageDisposedState();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }

        private void UpdateSubPageDisposedState()
        {
            try
            {
                if (!disposed && view != null)
                {
                    disposed = true;
                    // Content that is not an IPage is still marked disposed, but gets no
                    // notification.
                    IPage currentPage = view.Content as IPage;
                    if (currentPage != null)
                    {
                        currentPage.OnClosing();
                    }
                } // if (!disposed)
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                throw;
            }
        }
    }
}
