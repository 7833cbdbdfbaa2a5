using System.Collections.Generic;
using ForexStrategyBuilder.Infrastructure.Enums;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for main toolstrips, status strips and menu.
    /// </summary>
    public interface IMainComposition
    {
        /// <summary>
        /// The toggles below are write-only, so the presenter keeps the visible state itself.
        /// </summary>
        bool IsMainToolbarVisible { set; }

        bool IsStatusbarVisible { set; }

        bool WarningStatusVisible { set; }

        void SetSelectedLanguage(string value); // Sets to the gui the language

        string GetSelectedLanguage(); // Gets from the gui the selected language

        void UpdateDynamicInfo(string info); //Updates the Dynamic Information

        void UpdateAccountStatus(string status); //Updates the Trading Account Status

        /// <summary>
        /// The activities text lists what keeps the program busy and is shown with the status.
        /// </summary>
        void UpdateBusyStatus(string status, string activities); //Updates the Busy Status with the list of activities

        /// <summary>
        /// The logger tag sets the kind of warning that the status strip shows.
        /// </summary>
        void UpdateWarningStatus(LoggerTags tag, string text); // Updates the Warning Status

        /// <summary>
        /// Each of the Enabled and Available setters below turns one menu or toolbar command on or
        /// off.
        /// </summary>
        void SaveEnabled(bool value);

        void SaveAsEnabled(bool value);

        void SaveAllEnabled(bool value);

        void CloseEnabled(bool value);

        void CloseAllEnabled(bool value);

        void UndoAvailable(bool value);

        void RedoAvailable(bool value);

        void CopyStrategyEnable(bool value);

        void StartTradeAllEnabled(bool value);

        void StopTradeAllEnabled(bool value);

        void RecalculateEnabled(bool value);

        /// <summary>
        /// The language list should be set before a language is selected by name.
        /// </summary>
        void SetLanguages(IEnumerable<string> languages);

        /// <summary>
        /// Called after a language change, so that every caption is drawn again in the new
        /// language.
        /// </summary>
        void Translate();
    }
}
