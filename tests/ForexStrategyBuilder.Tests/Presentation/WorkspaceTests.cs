using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Composition;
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
                var workspace = (Workspace) host.Resolve<IWorkspace>();
                workspace.Dock = DockStyle.Fill;
                form.Controls.Add(workspace);
                form.Show();

                host.Resolve<IPageFactory>().NavigateToPage("Start Page", "CentralRegion", null);

                IPage page = workspace.MainTabControl.TabPages.Single();
                Assert.IsType<StartPage>(page);
                Assert.Equal("Start Page", page.PageName);
                Assert.Equal(0, workspace.MainTabControl.SelectedIndex);
            }
        }
    }
}
