/*
 * Bundles what an Excel export of a journal needs: header background and foreground colours, the
 * file name, the header text, per-column cell format strings and the DataTable holding the rows.
 * It has no logic of its own.
 */
using System.Data;
using System.Drawing;
namespace ForexStrategyBuilder.Infrastructure.Entities
{
    public class JournalExcelDto
    {
        private Color headerBack;
        private Color headerFore;
        private string fileName;
        private string journalHeader;
        private string[] cellFormats;
        private DataTable journalTable;
        /// <summary>
        /// The empty constructor leaves both colours as Color.Empty and every reference property
        /// null, so the caller must fill them before export.
        /// </summary>
        public JournalExcelDto() { }
        public Color HeaderBack
        {
            get { return headerBack; }
            set { headerBack = value; }
        }
        public Color HeaderFore
        {
            get { return headerFore; }
            set { headerFore = value; }
        }
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        public string JournalHeader
        {
            get { return journalHeader; }
            set { journalHeader = value; }
        }
        /// <summary>
        /// CellFormats and JournalTable hand back the same array and table they were given, not
        /// copies, so changes made through either reference affect this object.
        /// </summary>
        public string[] CellFormats
        {
            get { return cellFormats; }
            set { cellFormats = value; }
        }
        public DataTable JournalTable
        {
            get { return journalTable; }
            set { journalTable = value; }
        }
    }
}
