/*
 * Draws a caption at the left of the control and a horizontal line running from the end of the
 * text toward the right edge. Drawing happens in an off-screen bitmap inside the Paint handler,
 * and every resize triggers it. The line color comes from PaintService.ShiftColor applied to
 * ForeColor with an amount of 50. The constructor sets the default caption, color, size and font.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Interfaces;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class GroupSeparator : Control
    {
        private readonly IPaintService psPaintService;

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #endregion

        public GroupSeparator()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer,
                     true);

            psPaintService = new PaintService();

            InitializeComponent();
            // Resizing repaints because the line length depends on Width.
            Resize += GroupSeparator_Resize;
            Paint += GroupSeparator_Paint;

            Text = "Group Separator";
            ForeColor = Color.DodgerBlue;
            TabStop = false;
            Width = 100;
            Height = 20;
        }

        private void GroupSeparator_Resize(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void GroupSeparator_Paint(object sender, PaintEventArgs e)
        {
            // A zero-sized client area would make the Bitmap constructor throw, so painting stops
            // here.
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
                return;

            var mBmp = new Bitmap(ClientSize.Width, ClientSize.Height);
            Graphics mGraph = Graphics.FromImage(mBmp);
            mGraph.Clear(BackColor);

            SizeF size = mGraph.MeasureString(Text, Font);

            // The caption is centred vertically and trimmed with an ellipsis when it is wider than
            // the control.
            var format = new StringFormat
                             {
                                 Alignment = StringAlignment.Near,
                                 LineAlignment = StringAlignment.Center,
                                 Trimming = StringTrimming.EllipsisCharacter
                             };

            using (var brush = new SolidBrush(ForeColor))
            {
                mGraph.DrawString(Text, Font, brush, ClientRectangle, format);
            }

            // The line is drawn only when more than 10 px remain beside the text; it runs at mid
            // height from 3 px after the text to 3 px before the right edge, so 60 px of text in a
            // 100 px control gives a line from x 63 to 97.
            if (size.Width < Width - 10)
            {
                using (var pen = new Pen(psPaintService.ShiftColor(ForeColor, 50)))
                {
                    mGraph.DrawLine(pen, size.Width + 3, Height/2f, Width - 3, Height/2f);
                }
            }

            // The bitmap is passed to DibSection.DrawOnPaint at the control size, and then it and
            // its Graphics are disposed.
            DibSection.DrawOnPaint(e.Graphics, mBmp, Width, Height);
            mGraph.Dispose();
            mBmp.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            ResumeLayout(false);
        }
    }
}
