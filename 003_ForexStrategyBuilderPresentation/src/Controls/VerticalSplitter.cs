/*
 * A splitter bar that paints itself with a vertical gradient running from PageColor at the ends to
 * BackColor at the middle. It draws into an off-screen bitmap copied by DibSection, and repaints
 * on every resize because the gradient depends on height.
 */
namespace ForexStrategyBuilder.Presentation.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using ForexStrategyBuilder.Presentation.Utilis;

    /// <summary>
    /// Horizontal anf vertical splitter (resizable) between ToolPanes
    /// </summary>
    public class VerticalSplitter : Splitter
    {
        /// <summary>
        /// Backing field for PageColor.
        /// </summary>
        private Color colorHalf;
        private IContainer components;

        /// <summary>
        /// Class constructor
        /// </summary>
        public VerticalSplitter()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // The default page colour, matching the DefaultValue attribute.
            PageColor = ColorTranslator.FromHtml("#F6F6F6 ");
            Paint += VerticalSplitter_Paint;
            Resize += VerticalSplitter_Resize;
        }

        /// <summary>
        /// Gets or sets BackColor of the splitter parrent page.
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Back color of parrent page.")]
        [DefaultValue("#F6F6F6 ")]
        public Color PageColor
        {
            // Setting the colour does not invalidate, so a new value appears on the next repaint.
            get { return colorHalf; }
            set { colorHalf = value; }
        }

        private void VerticalSplitter_Resize(object sender, EventArgs e)
        {
            Invalidate(false);
        }

        private void VerticalSplitter_Paint(object sender, PaintEventArgs e)
        {
            // Skips painting when empty, since a zero-sized Bitmap would throw.
            if (ClientSize.Width == 0 | ClientSize.Height == 0) return;

            using (var bmp = new Bitmap(ClientSize.Width, ClientSize.Height))
            {
                Graphics graph = Graphics.FromImage(bmp);
                // When PageColor equals BackColor, this plain fill is the whole picture.
                graph.Clear(PageColor);

                // The gradient
                if (PageColor != BackColor)
                {
                    // The height values for the two colors
                    int heightHalf = Height / 2;
                    // Odd heights give the lower half the extra row: Height 101 splits into 50 and
                    // 51.
                    int heightOtherHalf = Height - heightHalf;

                    // The gradient rectangles
                    var rectangleHalf = new Rectangle(1, 0, Width - 2, heightHalf);
                    var rectangleOtherHalf = new Rectangle(1, heightHalf, Width - 2, heightOtherHalf);

                    // Linear gradient rectangles
                    var rectangleLinearHalf = new Rectangle(1, 0, Width - 2, heightHalf + 2);
                    // The brush rectangles extend past the filled areas and overlap the seam, so
                    // the fills stay inside each gradient and don't wrap back to the start colour
                    // at the edges.
                    var rectangleLinearOtherHalf = new Rectangle(1, heightHalf - 1, Width - 2, heightOtherHalf + 2);

                    // Brushes and rendering
                    using (var brushLinearHalf = new LinearGradientBrush(rectangleLinearHalf, PageColor, BackColor,
                                                                   LinearGradientMode.Vertical))
                    using (var brushLinearOtherHalf = new LinearGradientBrush(rectangleLinearOtherHalf, BackColor, PageColor,
                                                                        LinearGradientMode.Vertical))
                    {
                        // The top half fades PageColor → BackColor and the bottom half fades
                        // BackColor → PageColor, so BackColor peaks in the middle.
                        graph.FillRectangle(brushLinearHalf, rectangleHalf);
                        graph.FillRectangle(brushLinearOtherHalf, rectangleOtherHalf);
                    }
                }

                DibSection.DrawOnPaint(e.Graphics, bmp, Width, Height);
                graph.Dispose();
            }
        }

        /// <summary>
        /// Cleans the resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only creates the components container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
