using System;
using System.IO;
using ForexStrategyBuilder.Core;
using ForexStrategyBuilder.Core.Helpers;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Core.Trader;
using ForexStrategyBuilder.Infrastructure.TraderInterfaces;
using ProgReporter;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// The foundation services, joined as the program joins them, over user folders in a
    /// temporary root ("User Files" two levels above the current folder).
    /// </summary>
    public class StartupTests : IDisposable
    {
        private readonly string root;
        private readonly string previousDirectory;
        private readonly Logger logger = new Logger();
        private readonly EventAggregator eventAggregator = new EventAggregator();
        private readonly IoHelper ioHelper = new IoHelper();
        private readonly Settings settings = new Settings();
        private readonly DirectoryStructure dirStructure;
        private readonly SettingsFileIo settingsFileIo;
        private readonly TranslationManager translationManager;

        public StartupTests()
        {
            root = Path.Combine(Path.GetTempPath(), "fsb-tests-" + Guid.NewGuid().ToString("N"));
            string current = Path.Combine(root, "Program", "bin");
            Directory.CreateDirectory(current);
            previousDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = current;

            dirStructure = new DirectoryStructure();
            settingsFileIo = new SettingsFileIo(dirStructure, logger, ioHelper);
            translationManager = new TranslationManager(dirStructure, ioHelper, logger);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(root, true);
        }

        private LicensingManager NewLicensingManager(ReporterService reporter = null)
        {
            return new LicensingManager(new WebService(settings),
                reporter ?? new ReporterService(eventAggregator, settings, new ProgStats()));
        }

        /// <summary> The container as the program fills it: the Core module and what the start adds. </summary>
        private static IUnityContainer NewContainer()
        {
            var container = new UnityContainer();
            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager())
                     .RegisterType<IIndicatorManager, IndicatorManager>(new ContainerControlledLifetimeManager())
                     .RegisterType<IAppInfo, AppInfo>()
                     .RegisterType<IBridgeFactory, BridgeFactory>();
            new CoreModule(container).Initialize();
            return container;
        }

        [Fact]
        public void OnStartupPreparesTheServicesAndOnClosingSavesTheSettings()
        {
            IUnityContainer container = NewContainer();
            container.Resolve<IOnStartup>().Initialize();
            IDirStructure dirs = container.Resolve<IDirStructure>();

            Assert.Equal(Path.Combine(root, "User Files"), dirs.PathUserFiles);
            Assert.True(Directory.Exists(dirs.PathLangFiles));
            Assert.True(Directory.Exists(dirs.PathDataCache));
            Assert.Contains("Default profile", container.Resolve<IProfileManager>().ProfilesNames);
            Assert.NotEmpty(container.Resolve<IDataSourceManager>().DataSourceNames);
            Assert.False(container.Resolve<ILicensingManager>().IsLicenseValid());

            container.Resolve<IOnClosing>().OnAppClosing();
            Assert.True(File.Exists(dirs.PathSettingsFile));
        }

        [Fact]
        public void SettingsSavedThenLoadedGiveTheSameValues()
        {
            dirStructure.DeployDirectories();
            var manager = new SettingsManager(dirStructure, settings, logger, ioHelper, new PropertiesCopier());
            settings.Language = "Deutsch";
            settings.ProxyType = ProxyType.Custom;
            settings.Profiles.Add("Scalping");
            manager.SaveSettings();

            var loaded = new Settings();
            new SettingsManager(dirStructure, loaded, logger, ioHelper, new PropertiesCopier()).LoadSettings();

            Assert.Equal("Deutsch", loaded.Language);
            Assert.Equal(ProxyType.Custom, loaded.ProxyType);
            Assert.Contains("Scalping", loaded.Profiles);
            Assert.False(loaded.IsFirstRun);
        }

        [Fact]
        public void ProfileRoundTripsAndTheDefaultOneStays()
        {
            dirStructure.DeployDirectories();
            var manager = new ProfileManager(settings, settingsFileIo, ioHelper, dirStructure);
            manager.LoadProfiles();
            manager.AddProfile("Scalping");
            IProfile profile = manager.GetProfile("Scalping");
            profile.InitialAccount = 2500;
            profile.AcceptanceCriteria.UseMinCountOfTrades = true;
            manager.ChangeProfile(profile);
            manager.SaveProfiles();

            var reloaded = new ProfileManager(settings, settingsFileIo, ioHelper, dirStructure);
            reloaded.LoadProfiles();

            Assert.Equal(2500, reloaded.GetProfile("Scalping").InitialAccount);
            Assert.True(reloaded.GetProfile("Scalping").AcceptanceCriteria.UseMinCountOfTrades);
            Assert.False(reloaded.IsValidProfileName("Scalping"));
            Assert.False(reloaded.CanDeleteProfile("Default profile"));
            reloaded.DeleteProfile("Scalping");
            Assert.Equal(new[] {"Default profile"}, reloaded.ProfilesNames);
        }

        [Fact]
        public void TranslationGivesTheLoadedPhraseAndTheOriginalOtherwise()
        {
            dirStructure.DeployDirectories();
            File.WriteAllText(Path.Combine(dirStructure.PathLangFiles, "Deutsch.xml"),
                "<groups><Interface><phrase><eng>Open</eng><alt>Öffnen</alt></phrase></Interface></groups>");

            translationManager.LoadTranslation("Deutsch");

            Assert.Contains("Deutsch", translationManager.GetAvailableTranslations());
            Assert.Equal("Öffnen", translationManager.T("Interface", "Open"));
            Assert.Equal("Close", translationManager.T("Interface", "Close"));
            translationManager.LoadTranslation("English");
            Assert.Equal("Open", translationManager.T("Interface", "Open"));
        }

        [Fact]
        public void LicenceIsNotValidAndAnyCodeIsRefused()
        {
            LicensingManager licensingManager = NewLicensingManager();
            licensingManager.ProceedLicensing();

            Assert.False(licensingManager.IsLicenseValid());
            Assert.False(licensingManager.SetLicenseCode("AAAA-BBBB-CCCC-DDDD"));
            Assert.False(licensingManager.IsLicenseValid());
            Assert.Equal("The program is not licensed.", licensingManager.LicenseInfo);
            Assert.NotEmpty(licensingManager.GetMachineCode());
        }
    }
}
