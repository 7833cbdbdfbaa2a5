using System;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation
{
    /// <summary>
    /// Text box helpers for pages that are updated from worker threads.
    /// </summary>
    public static class TextBoxExtensions
    {
        /// <summary>
        /// Sets the text on the thread that owns the text box.
        /// </summary>
        public static void SetTextThreadSafe(this TextBox textBox, string text)
        {
            if (textBox.InvokeRequired)
            {
                textBox.BeginInvoke(new Action<TextBox, string>(SetTextThreadSafe), textBox, text);
                return;
            }

            textBox.Text = text;
        }
    }
}
