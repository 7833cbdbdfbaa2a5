using System.Globalization;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The output log: one line a logger record, as time, tag and message.
    /// </summary>
    public class LogPanel : TextBox
    {
        public LogPanel()
        {
            Multiline = true;
            ReadOnly = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// The log shows only its records: a text given from outside, such as the designer's, is not shown.
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set { }
        }

        public void AppendReccord(LoggerRecord record)
        {
            AppendText(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss}  {1}  {2}\r\n",
                                     record.Time, record.Tag, record.Message));
        }

        public void ClearMessages()
        {
            Clear();
        }

        public void ScrollToEnd()
        {
            SelectionStart = TextLength;
            ScrollToCaret();
        }

        /// <summary>
        /// Gives the panel the focus, so the log scrolls by the keyboard and the wheel.
        /// </summary>
        public void SelectVScrollBar()
        {
            Focus();
        }
    }
}
