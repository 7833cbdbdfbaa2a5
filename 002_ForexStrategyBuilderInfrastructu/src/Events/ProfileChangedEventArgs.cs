using System;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries the name of the changed profile. </summary>
    public class ProfileChangedEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the ProfileChangedEventArgs class. </summary>
        public ProfileChangedEventArgs(string profileName)
        {
            ProfileName = profileName;
        }

        /// <summary> Profile name </summary>
        public string ProfileName { get; private set; }
    }
}
