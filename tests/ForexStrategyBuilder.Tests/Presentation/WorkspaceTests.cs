using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation;
using ForexStrategyBuilder.Presentation.Composition;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Controls.FancyTabs;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Pages;
using ForexStrategyBuilder.Presentation.Presenters;
using ForexStrategyBuilder.Presentation.Utilis;
using ForexStrategyBuilder.Tests.Core;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ForexStrategyBuilder.Tests.Presentation
{
    public class WorkspaceTests
    {
        [Fact]
        public void PageOpenedByNameLandsInItsTab()
        {
            var container = new UnityContainer();
            container.RegisterInstance(Fake<IThemeManager>.Create(new Dictionary<string, object> {{"Theme", Fake<ITheme>.Create()}}));
            container.RegisterInstance(Fake<ISettings>.Create(new Dictionary<string, object> {{"UiSession", new UiSession()}}));
            container.RegisterInstance(Fake<ITranslationManager>.Create());
            container.RegisterInstance(Fake<IEventAggregator>.Create());
            container.RegisterInstance(Fake<ILogger>.Create());
            container.RegisterInstance(Fake<IStrategyManager>.Create());
            container.RegisterInstance(Fake<IStrategyHolder>.Create());
            container.RegisterInstance(Fake<IProfileManager>.Create());
            container.RegisterInstance(Fake<IDataSourceManager>.Create());
            container.RegisterInstance(Fake<IDirStructure>.Create());
            container.RegisterInstance(Fake<IDialogService>.Create());
            container.RegisterInstance(Fake<IUndoManager>.Create());
            container.RegisterInstance(Fake<ISplashScreenManager>.Create());
            container.RegisterInstance(Fake<ITraderManager>.Create());
            container.RegisterInstance(Fake<IIoHelper>.Create());
            container.RegisterInstance(Fake<IWebService>.Create());
            container.RegisterInstance(Fake<IEaManager>.Create());
            container.RegisterInstance(Fake<IFunctions>.Create());
            container.RegisterInstance(Fake<ILastStrategiesManager>.Create());
            container.RegisterInstance(Fake<IFileSystemWatcherService>.Create());
            container.RegisterInstance(Fake<IUtils>.Create());
            container.RegisterInstance(Fake<IAppInfo>.Create());
            container.RegisterType<IPaintService, PaintService>(new ContainerControlledLifetimeManager())
                     .RegisterType<IPageFactory, PageFactory>(new ContainerControlledLifetimeManager())
                     .RegisterType<IWorkspace, Workspace>()
                     .RegisterType<IWorkspacePresenter, WorkspacePresenter>()
                     .RegisterType<IFancyTabControl, FancyTabControl>()
                     .RegisterType<IToolTabControlView, ToolTabControlView>()
                     .RegisterType<IPage, StartPage>("Start Page")
                     .RegisterType<IStartPagePresenter, StartPagePresenter>();

            var workspace = (Workspace) container.Resolve<IWorkspace>();
            using (var form = new Form())
            {
                workspace.Dock = DockStyle.Fill;
                form.Controls.Add(workspace);
                form.Show();

                container.Resolve<IPageFactory>().NavigateToPage("Start Page", "CentralRegion", null);

                IPage page = workspace.MainTabControl.TabPages.Single();
                Assert.IsType<StartPage>(page);
                Assert.Equal("Start Page", page.PageName);
                Assert.Equal(0, workspace.MainTabControl.SelectedIndex);
            }
        }
    }
}
