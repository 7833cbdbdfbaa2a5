/*
 * Writes a journal table to an .xlsx file at a path the dialog service returns, with a desktop
 * path built from the DTO's file name offered as the default. On a background task it deletes any
 * existing file at that path. It then writes a merged caption row, the table with its column
 * headers from row 2, per-column number formats and header colours, and saves. The task is not
 * awaited, so success and errors surface only through the logger.
 */
using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace ForexStrategyBuilder.Core.Helpers
{
    public class JournalExportService : IJournalExportService
    {
        private readonly IDialogService dialogService;
        private readonly ILogger logger;

        public JournalExportService(
            IDialogService dialogService,
            ILogger logger)
        {
            // Both dependencies are required; a null fails at construction instead of at first
            // use.
            if (dialogService == null) throw new ArgumentNullException("dialogService");
            if (logger == null) throw new ArgumentNullException("logger");
            this.dialogService = dialogService;
            this.logger = logger;
        }

        public void ExportData(JournalExcelDto dto)
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            string exportpath = Path.Combine(desktop, dto.FileName);
            exportpath = dialogService.ExportXlsxDialog(exportpath);

            // A null or empty path from the dialog stops the export before anything is written.
            if (string.IsNullOrEmpty(exportpath)) return;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    FileInfo newFile = new FileInfo(exportpath);
                    // Deleting first makes ExcelPackage create a fresh workbook instead of opening
                    // the old one.
                    if (newFile.Exists)
                    {
                        newFile.Delete();
                        newFile = new FileInfo(exportpath);
                    }

                    using (var package = new ExcelPackage(newFile))
                    {
                        ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Journal");

                        int columnCount = dto.JournalTable.Columns.Count;
                        // In the format loop, data row i goes to sheet row i+3 (caption on 1,
                        // headers on 2), so i=0 lands on row 3. CellFormats must hold at least
                        // columnCount entries.
                        int rowCount = dto.JournalTable.Rows.Count;

                        // caption
                        worksheet.Cells[1, 1].Value = dto.JournalHeader;
                        worksheet.Cells[1, 1, 1, columnCount].Merge = true;

                        // fill data
                        worksheet.Cells[2, 1].LoadFromDataTable(dto.JournalTable, true);

                        //apply format
                        for (int i = 0; i < rowCount; i++)
                            for (int j = 0; j < columnCount; j++)
                                worksheet.Cells[(i + 2) + 1, j + 1].Style.Numberformat.Format = dto.CellFormats[j];

                        // Rows 1–2, the caption and column headers, get a solid fill, the DTO
                        // colours and centring.
                        worksheet.Cells[1, 1, 2, columnCount].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        worksheet.Cells[1, 1, 2, columnCount].Style.Fill.BackgroundColor.SetColor(dto.HeaderBack);
                        worksheet.Cells[1, 1, 2, columnCount].Style.Font.Color.SetColor(dto.HeaderFore);
                        worksheet.Cells[1, 1, 2, columnCount].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;

                        worksheet.Cells.AutoFitColumns(0);
                        // Freezing at row 3 keeps the caption and headers visible while scrolling;
                        // A3 is the first data cell.
                        worksheet.View.FreezePanes(3, 1);
                        worksheet.Select("A3");

                        package.Save();
                    }

                    logger.LogInfo(dto.JournalHeader + " exported.");
                }
                catch (Exception ex)
                {
                    // Exceptions are only logged, so the caller never learns that an export
                    // failed.
                    logger.LogError("Journal exporting error: " + ex.Message);
                }
            });
        }
    }
}
