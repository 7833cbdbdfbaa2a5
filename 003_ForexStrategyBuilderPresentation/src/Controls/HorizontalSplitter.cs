/*
 * Provides a splitter docked to the top that paints a band shading from PageColor at both ends to
 * BackColor in the middle. newSize splits the width into two halves and builds a gradient brush
 * for each half. It runs at construction, on every resize and whenever PageColor is set, so the
 * brushes follow the current size and page color. The Paint handler fills a bitmap with PageColor
 * and draws the two gradients only when PageColor differs from BackColor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Utilis;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class HorizontalSplitter : Splitter
    {
        private Color pageColor;

        private LinearGradientBrush upLeft;

        private Rectangle upLeftRectungle;
        private LinearGradientBrush upRight;
        private Rectangle upRightRectangle;

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #endregion

        public HorizontalSplitter()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer,
                     true);

            InitializeComponent();

            Dock = DockStyle.Top;

            // Color settings
            PageColor = ColorTranslator.FromHtml("#F6F6F6 ");

            newSize();
            Paint += HorizontalSplitter_Paint;
            Resize += HorizontalSplitter_Resize;
        }

        /// <summary>
        /// Back color of parrent page.
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Back color of parrent page.")]
        [DefaultValue("#F6F6F6 ")]
        public Color PageColor
        {
            get { return pageColor; }
            set
            {
                pageColor = value;
                newSize();
            }
        }

        private void HorizontalSplitter_Resize(object sender, EventArgs e)
        {
            newSize();
            Invalidate();
        }

        private void newSize()
        {
            // A width of 101 gives halves of 50 and 51; the fill rectangles start at y 1 and are 2
            // px shorter than the control, which leaves one PageColor pixel row at the top and
            // bottom.
            int upRightWidth = Width/2;
            int upLeftWidth = Width - upRightWidth;

            // Paint regangels
            upLeftRectungle = new Rectangle(0, 1, upRightWidth, Height - 2);
            upRightRectangle = new Rectangle(upRightWidth, 1, upLeftWidth, Height - 2);

            // The brush rectangles reach a pixel or two beyond the fill rectangles, so each filled
            // area lies inside its gradient's span rather than where the brush pattern starts to
            // repeat.
            var upLeftRect = new Rectangle(0, 1, upRightWidth + 2, Height - 2);
            var upRightRect = new Rectangle(upRightWidth - 1, 1, upLeftWidth + 2, Height - 2);

            // The left brush runs from PageColor to BackColor and the right brush from BackColor
            // to PageColor, so BackColor meets at the centre.
            upLeft = new LinearGradientBrush(upLeftRect, pageColor, BackColor, LinearGradientMode.Horizontal);
            upRight = new LinearGradientBrush(upRightRect, BackColor, pageColor, LinearGradientMode.Horizontal);
        }

        private void HorizontalSplitter_Paint(object sender, PaintEventArgs e)
        {
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
                return;

            var mBmp = new Bitmap(ClientSize.Width, ClientSize.Height);
            Graphics mGraph = Graphics.FromImage(mBmp);
            mGraph.Clear(pageColor);

            // When the two colors match, the gradients would be flat, so only the PageColor fill
            // is kept.
            if (pageColor != BackColor)
            {
                mGraph.FillRectangle(upLeft, upLeftRectungle);
                mGraph.FillRectangle(upRight, upRightRectangle);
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
            components = new Container();
        }
    }
}
