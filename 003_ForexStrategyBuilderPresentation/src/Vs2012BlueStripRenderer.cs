using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation
{
    /// <summary>
    /// Paints tool strips and menus flat in the blue colours of the "Blue" theme.
    /// </summary>
    public class Vs2012BlueStripRenderer : ToolStripProfessionalRenderer
    {
        public Vs2012BlueStripRenderer()
            : base(new Vs2012ColorTable(Color.FromArgb(207, 214, 229), Color.FromArgb(253, 244, 191),
                                        Color.FromArgb(255, 242, 157), Color.FromArgb(142, 155, 188)))
        {
            RoundedEdges = false;
        }
    }
}
