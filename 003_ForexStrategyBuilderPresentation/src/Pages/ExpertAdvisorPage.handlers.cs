/*
 * Handles disposal and turns WinForms events from the page and its controls into presenter calls.
 * Load, Enter, Leave and the Add Destination Folder click always reach the presenter. The Find MT
 * Terminals click, export path edits and override toggles are passed on only while IsReportChanges
 * is true, so values written while it is false cause no presenter calls. The scroll handler sets
 * AutoScrollPosition directly from the scroll event's new value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Pages
{
    partial class ExpertAdvisorPage
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ExpertAdvisorPage_Load(object sender, EventArgs e)
        {
            presenter.View_Load();
        }

        private void ExpertAdvisorPage_Leave(object sender, EventArgs e)
        {
            presenter.View_Leave();
        }

        private void ExpertAdvisorPage_Enter(object sender, EventArgs e)
        {
            presenter.View_Enter();
        }

        private void ExpertAdvisorPage_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Adapts autoscrolling
        /// </summary>
        private void ExpertAdvisorPage_Scroll(object sender, ScrollEventArgs e)
        {
            // The AutoScrollPosition getter returns negative offsets, but the setter expects
            // positive ones, so the other axis is negated. For example, if the page is scrolled 40
            // to the right and the vertical bar moves to 120, the getter gives (-40, y) and the
            // new position is (40, 120).
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                Point scroll = AutoScrollPosition;
                AutoScrollPosition = new Point(-scroll.X, e.NewValue);
            }

            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                int scrollX = e.NewValue;
                Point scroll = AutoScrollPosition;
                AutoScrollPosition = new Point(scrollX, -scroll.Y);
            }
        }

        #region Front tab sources report change events

        private void btnFindTerminals_Click(object sender, EventArgs e)
        {
            // While reporting is off, clicks are ignored rather than queued.
            if (!IsReportChanges) return;

            presenter.FindTerminals_Click();
        }

        private void tbxExportPath_TextChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges) return;

            presenter.ExportSettings_Changed();
        }

        private void rbtnOverride_CheckedChanged(object sender, EventArgs e)
        {
            if (!IsReportChanges) return;

            presenter.ExportSettings_Changed();
        }

        #endregion Front tab sources report change events

        #region Back tab report change events

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // This click is not gated by IsReportChanges and always reaches the presenter.
            presenter.AddFolder_Clicked();
        }

        #endregion Back tab report change events
    }
}
