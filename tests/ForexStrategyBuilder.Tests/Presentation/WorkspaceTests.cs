/*
 * Puts the workspace resolved from a page host into a shown form and checks its main tab control.
 * A page opened by name into CentralRegion becomes its only selected tab. Closing the second of
 * two tabs with a middle click leaves the first selected and visible. Each test makes its own host
 * and form and disposes both.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Composition;
using ForexStrategyBuilder.Presentation.Controls.FancyTabs;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    public class WorkspaceTests
    {
        [Fact]
        public void PageOpenedByNameLandsInItsTab()
        {
            using (var host = new PageHost())
            using (var form = new Form())
            {
                Workspace workspace = ShowWorkspace(host, form);

                host.Resolve<IPageFactory>().NavigateToPage("Start Page", "CentralRegion", null);

                // Single also proves the workspace started with no tabs.
                IPage page = workspace.MainTabControl.TabPages.Single();
                Assert.IsType<StartPage>(page);
                Assert.Equal("Start Page", page.PageName);
                Assert.Equal(0, workspace.MainTabControl.SelectedIndex);
            }
        }

        [Fact]
        public void ClosingTheLastSelectedTabSelectsTheOneBeforeIt()
        {
            using (var host = new PageHost())
            using (var form = new Form())
            {
                Workspace workspace = ShowWorkspace(host, form);
                var pageFactory = host.Resolve<IPageFactory>();
                pageFactory.NavigateToPage("Start Page", "CentralRegion", null);
                pageFactory.NavigateToPage("Control Panel", "CentralRegion", null);

                // The click selects the tab, and a middle click closes it as its close button does.
                Control tab = PageHost.Find<FancyTab>((Control) workspace.MainTabControl).Single(t => t.Text == "Control Panel");
                tab.Select();
                // OnMouseClick is protected, so it is called by reflection with a middle-button
                // click at 5, 5 to act as the mouse would.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tab, new object[] {new MouseEventArgs(MouseButtons.Middle, 1, 5, 5, 0)});

                Assert.Equal("Start Page", workspace.MainTabControl.TabPages.Single().PageName);
                Assert.Equal(0, workspace.MainTabControl.SelectedIndex);
                // The tab left behind must also be shown, not only selected.
                Assert.True(((Control) workspace.MainTabControl.TabPages[0]).Visible);
            }
        }

        private static Workspace ShowWorkspace(PageHost host, Form form)
        {
            // The cast to Workspace is needed for its tab control and to dock it in the form.
            var workspace = (Workspace) host.Resolve<IWorkspace>();
            workspace.Dock = DockStyle.Fill;
            form.Controls.Add(workspace);
            form.Show();
            return workspace;
        }
    }
}
