/*
 * Tests the foundation services: start-up and closing, settings and profile persistence,
 * translations, licensing, and the expert-advisor update. Each test gets a fresh container from
 * Program.CreateContainer and empty user folders in a temporary root, and disposes the folders
 * afterwards. Round trips save through one container and load through a second one built over the
 * same folders, so the check reads from disk and not from memory. The update test runs a file
 * server process and starts the program twice against it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Interfaces;
using Unity;
using Xunit;

namespace ForexStrategyBuilder.Tests.Core
{
    /// <summary>
    /// The foundation services, joined as the program joins them, over empty user folders in a
    /// temporary root (see UserFolders).
    /// </summary>
    public class StartupTests : IDisposable
    {
        private readonly UserFolders folders = new UserFolders();
        /// <summary>
        /// Built when the test instance is made, after the folders field above in declaration
        /// order.
        /// </summary>
        private readonly IUnityContainer container = Program.CreateContainer();

        public void Dispose()
        {
            folders.Dispose();
        }

        [Fact]
        public void OnStartupPreparesTheServicesAndOnClosingSavesTheSettings()
        {
            // Initialize is expected to deploy the directories, create the default profile, fill
            // the data sources and leave the licence invalid.
            container.Resolve<IOnStartup>().Initialize();
            IDirStructure dirs = container.Resolve<IDirStructure>();

            Assert.Equal(Path.Combine(folders.Root, "User Files"), dirs.PathUserFiles);
            Assert.True(Directory.Exists(dirs.PathLangFiles));
            Assert.True(Directory.Exists(dirs.PathDataCache));
            Assert.Contains("Default profile", container.Resolve<IProfileManager>().ProfilesNames);
            Assert.NotEmpty(container.Resolve<IDataSourceManager>().DataSourceNames);
            Assert.False(container.Resolve<ILicensingManager>().IsLicenseValid());

            // Closing is what writes the settings file, which does not exist until this call.
            container.Resolve<IOnClosing>().OnAppClosing();
            Assert.True(File.Exists(dirs.PathSettingsFile));
        }

        [Fact]
        public void SettingsSavedThenLoadedGiveTheSameValues()
        {
            // The directories must exist before anything is saved.
            container.Resolve<IDirStructure>().DeployDirectories();
            ISettings settings = container.Resolve<ISettings>();
            settings.Language = "Deutsch";
            settings.ProxyType = ProxyType.Custom;
            settings.Profiles.Add("Scalping");
            container.Resolve<ISettingsManager>().SaveSettings();

            IUnityContainer next = Program.CreateContainer();
            next.Resolve<ISettingsManager>().LoadSettings();
            ISettings loaded = next.Resolve<ISettings>();

            Assert.Equal("Deutsch", loaded.Language);
            Assert.Equal(ProxyType.Custom, loaded.ProxyType);
            Assert.Contains("Scalping", loaded.Profiles);
            // After a save and a load, the settings no longer count as a first run.
            Assert.False(loaded.IsFirstRun);
        }

        [Fact]
        public void ProfileRoundTripsAndTheDefaultOneStays()
        {
            container.Resolve<IDirStructure>().DeployDirectories();
            var manager = container.Resolve<IProfileManager>();
            manager.LoadProfiles();
            manager.AddProfile("Scalping");
            IProfile profile = manager.GetProfile("Scalping");
            profile.InitialAccount = 2500;
            profile.AcceptanceCriteria.UseMinCountOfTrades = true;
            // ChangeProfile stores the edited profile, and only SaveProfiles writes it to disk.
            manager.ChangeProfile(profile);
            manager.SaveProfiles();

            var reloaded = Program.CreateContainer().Resolve<IProfileManager>();
            reloaded.LoadProfiles();

            Assert.Equal(2500, reloaded.GetProfile("Scalping").InitialAccount);
            Assert.True(reloaded.GetProfile("Scalping").AcceptanceCriteria.UseMinCountOfTrades);
            // A name already in use is rejected as a new profile name.
            Assert.False(reloaded.IsValidProfileName("Scalping"));
            // The default profile can never be deleted, so it is the only one left after deleting
            // "Scalping".
            Assert.False(reloaded.CanDeleteProfile("Default profile"));
            reloaded.DeleteProfile("Scalping");
            Assert.Equal(new[] {"Default profile"}, reloaded.ProfilesNames);
        }

        [Fact]
        public void TranslationGivesTheLoadedPhraseAndTheOriginalOtherwise()
        {
            IDirStructure dirs = container.Resolve<IDirStructure>();
            dirs.DeployDirectories();
            File.WriteAllText(Path.Combine(dirs.PathLangFiles, "Deutsch.xml"),
                "<groups><Interface><phrase><eng>Open</eng><alt>Öffnen</alt></phrase></Interface></groups>");
            var translationManager = container.Resolve<ITranslationManager>();

            translationManager.LoadTranslation("Deutsch");

            Assert.Contains("Deutsch", translationManager.GetAvailableTranslations());
            Assert.Equal("Öffnen", translationManager.T("Interface", "Open"));
            // A phrase missing from the file falls back to the English text it was looked up by.
            Assert.Equal("Close", translationManager.T("Interface", "Close"));
            // Loading "English" replaces the German phrases, so lookups give the English text
            // again.
            translationManager.LoadTranslation("English");
            Assert.Equal("Open", translationManager.T("Interface", "Open"));
        }

        [Fact]
        public void LicenceIsNotValidAndAnyCodeIsRefused()
        {
            var licensingManager = container.Resolve<ILicensingManager>();
            licensingManager.ProceedLicensing();

            Assert.False(licensingManager.IsLicenseValid());
            Assert.False(container.Resolve<ISettings>().IsProfessionalMode);
            // A made-up code is refused and leaves the program unlicensed.
            Assert.False(licensingManager.SetLicenseCode("AAAA-BBBB-CCCC-DDDD"));
            Assert.False(licensingManager.IsLicenseValid());
            Assert.Equal("The program is not licensed.", licensingManager.LicenseInfo);
            Assert.NotEmpty(licensingManager.GetMachineCode());
        }

        /// <summary>
        /// The update server is only files over HTTP: a folder served by python's http.server,
        /// the program pointed at it by the UpdateUrl setting.
        /// </summary>
        [Fact]
        public void StartupDownloadsTheExpertAdvisorFilesWhenTheServedVersionIsNewer()
        {
            string updates = folders.Folder("Server", "updates");
            // The served version 5 is compared with the local version file in each run below.
            File.WriteAllText(Path.Combine(updates, "Expert_version.txt"), "5");
            // The writer is disposed before the archive, and the archive before the file, so the
            // zip is complete before the server serves it.
            using (ZipArchive zip = new ZipArchive(File.Create(Path.Combine(updates, "MQL.zip")), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("MQL/FSB_Expert_MT4.mq4").Open()))
                writer.Write("// updated");
            // The entry path "MQL/..." is unpacked into the MT4 Files folder, which puts the file
            // at this path.
            string mql = folders.Folder("User Files", "MT4 Files", "MQL");
            string expert = Path.Combine(mql, "FSB_Expert_MT4.mq4");

            string address;
            using (Process server = UserFolders.StartFileServer(folders.Folder("Server"), out address))
            {
                try
                {
                    // A local version of 4 is older than the served 5, so this start downloads the
                    // files and overwrites the expert.
                    File.WriteAllText(Path.Combine(mql, "Expert_version.txt"), "4");
                    Start(address);
                    Assert.Equal("// updated", File.ReadAllText(expert));

                    File.Delete(expert);
                    // A local version of 6 is newer than the served 5, so nothing is downloaded
                    // and the deleted file stays gone.
                    File.WriteAllText(Path.Combine(mql, "Expert_version.txt"), "6");
                    Start(address);
                    Assert.False(File.Exists(expert));
                }
                finally
                {
                    server.Kill();
                }
            }
        }

        /// <summary> The updaters start once the main window is shown, so that it shows their notice. </summary>
        private static void Start(string updateUrl)
        {
            // Each start uses a new container, so the version check runs again and reads the local
            // version file afresh.
            IUnityContainer started = Program.CreateContainer();
            var settings = started.Resolve<ISettings>();
            settings.UpdateUrl = updateUrl;
            started.Resolve<IOnStartup>().Initialize();
            // Set after Initialize, so this is the value in force when the main form opens.
            settings.IsFirstDataImport = false;
            using (var mainForm = (Form) started.Resolve<IMainForm>())
            {
                mainForm.Show();
                // The update has to finish within this Show and one message pump, because the
                // assertions follow right after Start returns.
                Application.DoEvents();
            }
        }
    }
}
