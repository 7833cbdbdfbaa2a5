/*
 * Holds the loaded profiles in one dictionary keyed by name and keeps the settings' name list and
 * the profile files in step with it. LoadProfiles adds the default profile when no file supplies
 * it; before that, GetProfile for an unknown name throws, because its fallback key is absent.
 * Profiles go out as clones through GetProfile and come back through ChangeProfile, which raises
 * ProfileChanged. Adding, deleting, reordering and loading raise ProfilesListChanged instead, and
 * SaveProfiles writes every loaded profile to its file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ForexStrategyBuilder.Core.Interfaces;
using ForexStrategyBuilder.Core.Setup;
using ForexStrategyBuilder.Infrastructure.Events;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Core
{
    /// <summary>
    /// Keeps the user's profiles by name. Each profile is a JSON file "Profile_[name].json" in the
    /// system folder, and the settings hold the names in their order.
    /// </summary>
    public class ProfileManager : IProfileManager
    {
        private const string DefaultProfileName = "Default profile";

        private readonly IDirStructure dirStructure;
        private readonly IIoHelper ioHelper;
        private readonly ISettings settings;
        private readonly ISettingsFileIo settingsFileIo;
        /// <summary>
        /// Not readonly, because ProfilesReordered replaces it with a rebuilt dictionary.
        /// </summary>
        private Dictionary<string, IProfile> profiles = new Dictionary<string, IProfile>();

        public ProfileManager(ISettings settings, ISettingsFileIo settingsFileIo, IIoHelper ioHelper,
            IDirStructure dirStructure)
        {
            if (settings == null) throw new ArgumentNullException("settings");
            if (settingsFileIo == null) throw new ArgumentNullException("settingsFileIo");
            if (ioHelper == null) throw new ArgumentNullException("ioHelper");
            if (dirStructure == null) throw new ArgumentNullException("dirStructure");

            this.settings = settings;
            this.settingsFileIo = settingsFileIo;
            this.ioHelper = ioHelper;
            this.dirStructure = dirStructure;
        }

        public event EventHandler<ProfileChangedEventArgs> ProfileChanged;
        public event EventHandler<EventArgs> ProfilesListChanged;

        public string[] ProfilesNames
        {
            get { return profiles.Keys.ToArray(); }
        }

        /// <summary>
        /// Falls back to the default profile when the stored name is not loaded.
        /// </summary>
        public string LastUsedProfileName
        {
            get
            {
                // The fallback is written back into the settings, so a name that was deleted or
                // failed to load is replaced there too.
                if (!profiles.ContainsKey(settings.LastUsedProfileName))
                    settings.LastUsedProfileName = DefaultProfileName;
                return settings.LastUsedProfileName;
            }
            set { settings.LastUsedProfileName = value; }
        }

        /// <summary>
        /// Returns a copy: a caller's changes are taken in by ChangeProfile.
        /// </summary>
        public IProfile GetProfile(string profileName)
        {
            IProfile profile;
            // An unknown name yields a copy of the default profile rather than an error.
            return (profiles.TryGetValue(profileName, out profile) ? profile : profiles[DefaultProfileName]).GetClone();
        }

        public bool IsValidProfileName(string profileName)
        {
            // A name that passes these checks can go to AddProfile or SaveAsProfile without
            // hitting a duplicate key.
            return !string.IsNullOrWhiteSpace(profileName) &&
                   !profiles.ContainsKey(profileName) &&
                   !ioHelper.IsContainsBadChar(profileName);
        }

        public void AddProfile(string profileName)
        {
            AddNewProfile(new Profile {ProfileName = profileName});
        }

        public void SaveAsProfile(string sourceProfileName, string profileName)
        {
            // An unknown source name copies the default profile under the new name.
            IProfile profile = GetProfile(sourceProfileName).GetClone();
            profile.ProfileName = profileName;
            AddNewProfile(profile);
        }

        /// <summary>
        /// Every name must be a loaded profile; the list then follows the new order.
        /// </summary>
        public void ProfilesReordered(string[] profilesNames)
        {
            // A name that is not loaded throws KeyNotFoundException and a repeated name throws
            // ArgumentException. A loaded name left out of the array drops out of the dictionary
            // but keeps its file, and keeps its place in settings until SaveProfiles rewrites the
            // list.
            profiles = profilesNames.ToDictionary(name => name, name => profiles[name]);
            OnProfilesListChanged();
        }

        public bool CanDeleteProfile(string profileName)
        {
            return profileName != DefaultProfileName;
        }

        public void DeleteProfile(string profileName)
        {
            if (!CanDeleteProfile(profileName))
                return;

            // Removes the file, the dictionary entry and the settings name in turn; removing a
            // name that is absent leaves either collection unchanged.
            settingsFileIo.DeleteFile(Path.Combine(dirStructure.PathSystem, ProfileFileName(profileName)));
            profiles.Remove(profileName);
            settings.Profiles.Remove(profileName);
            if (settings.LastUsedProfileName == profileName)
                settings.LastUsedProfileName = DefaultProfileName;

            OnProfilesListChanged();
        }

        /// <summary>
        /// Loads the profiles that the settings name, then the profile files they don't name. The
        /// default profile is always there.
        /// </summary>
        public void LoadProfiles()
        {
            // Names listed in the settings load first, so their order leads the list, and the
            // directory scan then adds unlisted files after them. Names already in memory are not
            // reloaded, so a second call keeps edited profiles.
            foreach (string name in settings.Profiles)
                if (!profiles.ContainsKey(name))
                    LoadProfile(name);

            foreach (string file in ioHelper.DirectoryGetFiles(dirStructure.PathSystem, "Profile_*.json"))
            {
                // Strips the prefix from the file name without its extension: Profile_Scalp.json
                // gives Scalp.
                string name = Path.GetFileNameWithoutExtension(file).Substring("Profile_".Length);
                if (!profiles.ContainsKey(name))
                    LoadProfile(name);
            }

            if (!profiles.ContainsKey(DefaultProfileName))
                profiles.Add(DefaultProfileName, new Profile());

            // The settings list is rebuilt from what actually loaded, so listed names whose file
            // failed to load are dropped from it.
            settings.Profiles = profiles.Keys.ToList();
            OnProfilesListChanged();
        }

        public void SaveProfiles()
        {
            // Brings the saved name list into the dictionary's order before the files are written.
            settings.Profiles = profiles.Keys.ToList();
            foreach (KeyValuePair<string, IProfile> pair in profiles)
                settingsFileIo.SaveProfile(pair.Value, ProfileFileName(pair.Key));
        }

        /// <summary>
        /// Takes in the profile under its name and tells the profile's users.
        /// </summary>
        public void ChangeProfile(IProfile profile)
        {
            // The indexer adds an entry when the name is new, without adding it to
            // settings.Profiles. The passed object itself is stored, so later GetProfile calls
            // hand out copies of it.
            profiles[profile.ProfileName] = profile;
            // Copying the handler to a local before the null check keeps a listener removed
            // between the check and the call from causing a call on null.
            EventHandler<ProfileChangedEventArgs> handler = ProfileChanged;
            if (handler != null)
                handler(this, new ProfileChangedEventArgs(profile.ProfileName));
        }

        private void LoadProfile(string profileName)
        {
            IProfile profile = settingsFileIo.LoadProfile(ProfileFileName(profileName));
            // A file that yields no profile is skipped, so its name never enters the dictionary.
            if (profile == null)
                return;
            // The name taken from the file name overrides any name stored in the file, keeping
            // each key equal to its profile's ProfileName.
            profile.ProfileName = profileName;
            profiles.Add(profileName, profile);
        }

        private void AddNewProfile(IProfile profile)
        {
            // Dictionary.Add throws ArgumentException on a name that is already loaded.
            profiles.Add(profile.ProfileName, profile);
            // The Contains check keeps a name already in the settings from being listed twice.
            if (!settings.Profiles.Contains(profile.ProfileName))
                settings.Profiles.Add(profile.ProfileName);
            OnProfilesListChanged();
        }

        private void OnProfilesListChanged()
        {
            EventHandler<EventArgs> handler = ProfilesListChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private static string ProfileFileName(string profileName)
        {
            return string.Format("Profile_{0}.json", profileName);
        }
    }
}
