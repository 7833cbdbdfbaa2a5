/*
 * Manages named profiles. It lists names, tracks the last used name, and fetches, validates, adds,
 * copies under a new name, reorders and deletes profiles, and it loads and saves the whole set.
 * The ProfileChanged and ProfilesListChanged events let listeners follow changes.
 */
using System;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Events;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IProfileManager
    {
        event EventHandler<ProfileChangedEventArgs> ProfileChanged;
        event EventHandler<EventArgs> ProfilesListChanged;
        string[] ProfilesNames { get; }
        string LastUsedProfileName { get; set; }
        IProfile GetProfile(string profileName);
        bool IsValidProfileName(string profileName);
        void AddProfile(string profileName);
        void SaveAsProfile(string sourceProfileName, string profileName);
        void ProfilesReordered(string[] profilesNames);
        /// <summary>
        /// CanDeleteProfile is a query kept separate from DeleteProfile, so callers can check
        /// before deleting.
        /// </summary>
        bool CanDeleteProfile(string profileName);
        void DeleteProfile(string profileName);
        void LoadProfiles();
        void SaveProfiles();
        void ChangeProfile(IProfile profile);
    }
}
