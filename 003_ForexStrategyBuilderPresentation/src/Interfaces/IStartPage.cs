using ForexStrategyBuilder.Presentation.Entities;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Methods used by the start page presenter to link to the start page.
    /// </summary>
    public interface IStartPage
    {
        /// <summary>
        /// These page options are write-only and are reported back through the CheckedChanged
        /// handlers.
        /// </summary>
        bool IsSaveAndRestoreLastSession { set; }

        bool IsOpenStartPageAtStartup { set; }

        bool IsCloseStartPageAtStrategyOpen { set; }
        
        void SetLastStrategies(string[] strategies);

        void SetVersion(string value);

        /// <summary>
        /// ResetStrategyIcons clears the icons that AddStrategyIcon adds.
        /// </summary>
        void AddStrategyIcon(StrategyIconDto[] icons);

        void ResetStrategyIcons();
    }
}
