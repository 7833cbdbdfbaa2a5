/*
 * Declares one method that exports a JournalExcelDto.
 */
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Infrastructure.Interfaces
{
    public interface IJournalExportService
    {
        void ExportData(JournalExcelDto journalExcelDto);
    }
}
