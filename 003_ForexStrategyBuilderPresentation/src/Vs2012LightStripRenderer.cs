using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation
{
    /// <summary>
    /// Paints tool strips and menus flat in the light grey colours of the "Light" theme.
    /// </summary>
    public class Vs2012LightStripRenderer : ToolStripProfessionalRenderer
    {
        public Vs2012LightStripRenderer()
            : base(new Vs2012ColorTable(Color.FromArgb(239, 239, 242), Color.FromArgb(254, 254, 254),
                                        Color.FromArgb(0, 122, 204), Color.FromArgb(204, 206, 219)))
        {
            RoundedEdges = false;
        }
    }
}
