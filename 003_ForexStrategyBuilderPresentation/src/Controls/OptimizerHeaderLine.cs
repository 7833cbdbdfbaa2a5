/*
 * Lays six caption labels side by side above the optimizer parameter columns. The constructor adds
 * the labels and hooks Resize to SetSizes, so the captions follow every change of the line's size;
 * SetSizes may also be called directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ForexStrategyBuilder.Presentation.Controls
{
    /// <summary>
    /// The header above the optimizer parameters: one caption over each column of an
    /// OptionStripOptimizerParameter.
    /// </summary>
    public sealed class OptimizerHeaderLine : UserControl
    {
        private readonly Label lblParameter = new Label { Text = "Parameter" };
        private readonly Label lblInitial = new Label { Text = "Initial" };
        private readonly Label lblValue = new Label { Text = "Value" };
        private readonly Label lblMinimum = new Label { Text = "Minimum" };
        private readonly Label lblMaximum = new Label { Text = "Maximum" };
        private readonly Label lblStep = new Label { Text = "Step" };

        public OptimizerHeaderLine()
        {
            foreach (Label label in new[] { lblParameter, lblInitial, lblValue, lblMinimum, lblMaximum, lblStep })
            {
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.AutoEllipsis = true;
                Controls.Add(label);
            }
            Resize += (sender, e) => SetSizes();
        }

        /// <summary>
        /// Places the captions over the columns of the parameter strips below, which are as wide
        /// as this line less the scroll bar of their list.
        /// </summary>
        public void SetSizes()
        {
            int width = Width - SystemInformation.VerticalScrollBarWidth;
            // Eight equal units share the width less 35 pixels: three for the parameter name and
            // one each for the other five, with 10-pixel gaps before Maximum and Step. Max keeps
            // the unit from going negative on a narrow line.
            int elementWidth = Math.Max((width - 35) / 8, 0);

            int initialStart = 5 + 3 * elementWidth;
            int valueStart = initialStart + elementWidth;
            int minimumStart = valueStart + elementWidth;
            int maximumStart = minimumStart + elementWidth + 10;
            int stepStart = maximumStart + elementWidth + 10;

            lblParameter.Bounds = new Rectangle(5, 0, 3 * elementWidth - 5, Height);
            lblInitial.Bounds = new Rectangle(initialStart, 0, elementWidth, Height);
            lblValue.Bounds = new Rectangle(valueStart, 0, elementWidth, Height);
            lblMinimum.Bounds = new Rectangle(minimumStart, 0, elementWidth + 5, Height);
            lblMaximum.Bounds = new Rectangle(maximumStart, 0, elementWidth + 5, Height);
            lblStep.Bounds = new Rectangle(stepStart, 0, elementWidth + 5, Height);
        }
    }
}
