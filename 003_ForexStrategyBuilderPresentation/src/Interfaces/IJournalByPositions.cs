/*
 * Defines a table that journals positions: the host sets colors, font and unit, passes bar data
 * and statistics to SetUpJournal, redraws, reads SelectedBar after SelectedBarChange fires, and
 * exports rows through GetJournalExcelDto.
 */
using System;
using System.Drawing;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    public interface IJournalByPositions
    {
        int SelectedBar { get; }

        // Appearance
        Font Font { get; set; }
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
        Color TableHeaderBack { get; set; }
        Color TableHeaderFore { get; set; }
        Color SelectedRowBackColor { get; set; }
        Color SelectedRowForeColor { get; set; }
        Color WarningRowBackColor { get; set; }
        Color WarningRowForeColor { get; set; }
        Color GridColor { get; set; }

        /// <summary>
        /// ShowTransfers can only be set and SelectedBar can only be read, so neither can be used
        /// to query or drive the other direction.
        /// </summary>
        bool ShowTransfers { set; }
        bool IsInfoInCurrency { get; set; }
        string Unit { get; set; }

        // Functions
        void InitializeJournal();
        void SetUpJournal(IDataSet dataSet, IStatsBuffer statsBuffer);
        event EventHandler SelectedBarChange;
        void RedrawJournal();
        void Invalidate();

        /// <summary>
        /// Takes the header text from the given translation manager.
        /// </summary>
        void TranslateHeaders(ITranslationManager tm);
        /// <summary>
        /// Gets the data for the excel export
        /// </summary>
        /// <returns>The data</returns>
        JournalExcelDto GetJournalExcelDto();
    }
}
