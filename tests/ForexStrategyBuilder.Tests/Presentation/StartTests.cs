/*
 * Drives the whole main form through the container. It opens a new strategy, then opens each page
 * listed in Regions through the page factory and each strategy side-bar page through the strategy
 * page, checking that each one shows. The names it opened are then compared with the names of all
 * IPage registrations, so a page that is registered but not listed, or listed but not registered,
 * fails the test. Last, it deletes the settings file and closes the form to check that closing
 * writes the file again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using Unity;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    public class StartTests
    {
        /// <summary> The region each page opens in, as the program's menus and side bars open it. </summary>
        private static readonly Dictionary<string, string[]> Regions = new Dictionary<string, string[]>
        {
            {"CentralRegion", new[] {"Start Page", "Control Panel", "History Center", "Repository"}},
            {"RightRegion", new[] {"Console", "Explorer", "Portfolio", "Statistics"}},
            {"LowerRegion", new[] {"Output Log", "Trade Journal", "Trade Status"}},
            {
                "Control Panel", new[]
                {
                    "General", "Account", "Symbols", "Data Horizon", "Profiles", "Data Sources", "Custom Code",
                    "Acceptance Criteria", "Expert Advisor", "Trade Settings", "Auto Start"
                }
            },
            {"History Center", new[] {"Data Statistics", "Intrabar Stats", "Data Download", "JForex Import", "MT4 HST Import"}},
            {"Repository", new[] {"Collections", "Multi Tester", "Strategies", "Indicators", "Repo Custom Code"}}
        };

        /// <summary> The strategy page's side bar: its pages take the strategy's name. </summary>
        private static readonly string[] StrategySubPages =
        {
            "Editor", "Generator", "Optimizer", "Overview", "Balance Chart", "Indicator Chart", "Journal",
            "Bar Explorer", "Comparator", "Multi Markets", "Monte Carlo", "Auto Trader", "Market Chart"
        };

        [Fact]
        public void EveryRegisteredPageOpensFromTheMainFormAndClosingSavesTheSettings()
        {
            // Kept so it can be put back at the end, since the Windows Forms context set below
            // would otherwise stay on the test thread.
            SynchronizationContext previousContext = SynchronizationContext.Current;
            using (var host = new PageHost())
            {
                // As under Application.Run, web replies come back on the window's thread.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // The first run asks in a message box whether to download data; the test starts past it.
                var settings = host.Container.Resolve<ISettings>();
                settings.IsFirstDataImport = false;
                // The repository pages ask this machine, where nothing answers, not the internet.
                settings.RepositoryUrl = "http://127.0.0.1:1";
                // The cast to Form is needed for Show and Close; the container hands the form out
                // only as IMainForm.
                var mainForm = (Form) host.Container.Resolve<IMainForm>();
                mainForm.Show();
                // Lets the queued window messages run, such as the form's load and layout, before
                // pages are opened into it.
                Application.DoEvents();

                // The new strategy's page is named after the active strategy, so its name is read
                // from the holder and the page is then searched for in the form's control tree.
                host.Container.Resolve<IEventAggregator>().OnNewStrategyClicked();
                Application.DoEvents();
                string strategyName = host.Container.Resolve<IStrategyHolder>().ActiveStrategyName;
                var strategyPage = (IContainerPage) FindPage(mainForm, strategyName);

                var pageFactory = host.Container.Resolve<IPageFactory>();
                // The strategy page was opened by the event, not by the loops below, so it is
                // added by hand for the comparison with the registrations.
                var opened = new List<string> {"Strategy Page"};
                foreach (KeyValuePair<string, string[]> region in Regions)
                    foreach (string pageName in region.Value)
                    {
                        // A key is either a region or a container page. The entries for "Control
                        // Panel", "History Center" and "Repository" come after CentralRegion,
                        // which opens those pages first.
                        pageFactory.NavigateToPage(pageName, region.Key, null);
                        // The condition never holds, so the wait runs its whole limit and serves
                        // only as a pause for the page to settle.
                        host.WaitFor(() => false, 1);
                        // A sub-page shows in its container page under the name it was opened by.
                        var container = FindPage(mainForm, region.Key) as IContainerPage;
                        // No page is named after a region, so for CentralRegion and the like
                        // container is null and the page is found by its own name. "General" under
                        // "Control Panel" passes when that page's SubPageName is "General" and its
                        // Content is set.
                        Assert.True(container != null ? container.SubPageName == pageName && container.Content != null
                                                      : FindPage(mainForm, pageName) != null, pageName);
                        opened.Add(pageName);
                    }
                foreach (string pageName in StrategySubPages)
                {
                    strategyPage.SetActivePage(pageName, strategyName);
                    Application.DoEvents();
                    // Each call swaps the strategy page's Content, so only the current sub-page is
                    // checked.
                    Assert.Equal(pageName, ((IPage) strategyPage.Content).PageName);
                    opened.Add(pageName);
                }

                string[] registered = host.Container.Registrations
                                          .Where(registration => registration.RegisteredType == typeof(IPage))
                                          .Select(registration => registration.Name).ToArray();
                // Both lists are sorted and compared element by element, so a duplicate name on
                // either side fails too.
                Assert.Equal(registered.OrderBy(name => name), opened.OrderBy(name => name));

                string settingsFile = host.Container.Resolve<IDirStructure>().PathSettingsFile;
                // Deleted first, so a file found after the close can only have been written by the
                // closing.
                File.Delete(settingsFile);
                mainForm.Close();
                Application.DoEvents();
                Assert.True(File.Exists(settingsFile));
            }
            SynchronizationContext.SetSynchronizationContext(previousContext);
        }

        /// <summary>
        /// Depth-first search in Controls order. A control is tested before its children, the first
        /// match wins, and the result is null when nothing matches.
        /// </summary>
        private static IPage FindPage(Control parent, string pageName)
        {
            foreach (Control control in parent.Controls)
            {
                var page = control as IPage;
                if (page != null && page.PageName == pageName)
                    return page;
                IPage found = FindPage(control, pageName);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
