using System;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Infrastructure.Events
{
    /// <summary> Carries a warning message, its kind and the optional navigation button and link. </summary>
    public class WarningMessageEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the WarningMessageEventArgs class. </summary>
        public WarningMessageEventArgs(string messageTitle, string messageText, WarningType warningType)
        {
            MessageTitle = messageTitle;
            MessageText = messageText;
            WarningType = warningType;
        }

        /// <summary> Message title </summary>
        public string MessageTitle { get; private set; }

        /// <summary> Message text </summary>
        public string MessageText { get; private set; }

        /// <summary> Warning type </summary>
        public WarningType WarningType { get; private set; }

        /// <summary> Navigation button text </summary>
        public string ButtonText { get; set; }

        /// <summary> Navigation button tag </summary>
        public string ButtonTag { get; set; }

        /// <summary> Navigation button sub tag </summary>
        public string ButtonSubTag { get; set; }

        /// <summary> Link text </summary>
        public string LinkText { get; set; }

        /// <summary> Link tag </summary>
        public string LinkTag { get; set; }
    }
}
