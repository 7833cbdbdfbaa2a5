using System;
using System.Windows.Forms;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Core.Trader;
using ForexStrategyBuilder.Infrastructure;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ForexStrategyBuilder.Presentation;
using ForexStrategyBuilder.Presentation.Interfaces;
using Unity;
using Unity.Lifetime;

namespace ForexStrategyBuilder
{
    /// <summary>
    /// Starts the program: hands unhandled exceptions of the window's thread to the exception hook,
    /// fills the container, prepares the services and shows the main window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.ThreadException += (sender, e) => ExceptionManager.Publish(e.Exception);
            IUnityContainer container = CreateContainer();
            container.Resolve<IOnStartup>().Initialize();
            Application.Run((Form) container.Resolve<IMainForm>());
        }

        /// <summary>
        /// Registers what the modules leave to the start, then runs both modules.
        /// </summary>
        public static IUnityContainer CreateContainer()
        {
            IUnityContainer container = new UnityContainer();
            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager())
                     .RegisterType<IIndicatorManager, IndicatorManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<IAppInfo, AppInfo>(new ContainerControlledLifetimeManager())
                     .RegisterType<IBridgeFactory, BridgeFactory>()
                     .RegisterType<IIndicatorTester, IndicatorTester>()
                     .RegisterType<IIndicatorRepoManager, IndicatorRepoManager>();

            new CoreModule(container).Initialize();
            new PresentationModule(container).Initialize();
            return container;
        }
    }
}
