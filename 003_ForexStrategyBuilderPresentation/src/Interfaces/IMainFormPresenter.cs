/*
 * Receives the main form's window and life-cycle events. Shown and FormClosing keep the WinForms
 * handler signature, while resize, incoming text and dropped file paths arrive as plain values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ForexStrategyBuilder.Presentation.Interfaces
{
    /// <summary>
    /// Interface for the presenter of the main form.
    /// </summary>
    public interface IMainFormPresenter
    {
        void SetView(IMainForm mainForm);

        void MainFormResized(Size newSize);

        void MainForm_Shown(object sender, EventArgs e);

        void ManageIncomingMassage(string messageText);

        /// <summary>
        /// A handler can set Cancel on FormClosingEventArgs to keep the form open.
        /// </summary>
        void MainForm_FormClosing(object sender, FormClosingEventArgs e);

        void MainForm_FormClosed();

        void ManageDroppedFiles(string[] paths);
    }
}
