/*
 * Flat, borderless 24x24 close button showing only an icon: red while the pointer is over it,
 * otherwise white or blue depending on background darkness. The selected flag, set on enter and
 * cleared on leave, keeps a background change during hover from replacing the red icon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ForexStrategyBuilder.Presentation.Properties;

namespace ForexStrategyBuilder.Presentation.Controls
{
    public sealed class CloseButton : Button
    {
        // New Fields
        private bool selected; // = false

        // Constructor
        public CloseButton()
        {
            selected = false;
            Text = string.Empty;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            Image = Resources.close_blue;
            Size = new Size(24, 24);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            MouseEnter += CloseButton_MouseEnter;
            MouseLeave += CloseButton_MouseLeave;
            BackColorChanged += CloseButton_BackColorChanged;
        }

        void CloseButton_BackColorChanged(object sender, EventArgs e)
        {
            if (selected)
                return;

            // Channel sum (0 to 765) against 375: gray 105,105,105 sums to 315 and gets white; a
            // white background sums to 765 and gets blue.
            Image = (BackColor.R + BackColor.G + BackColor.B < 375
                         ? Resources.close_white
                         : Resources.close_blue);
        }

        void CloseButton_MouseLeave(object sender, EventArgs e)
        {
            selected = false;

            Image = (BackColor.R + BackColor.G + BackColor.B < 375
                         ? Resources.close_white
                         : Resources.close_blue);
        }

        void CloseButton_MouseEnter(object sender, EventArgs e)
        {
            selected = true;

            Image = Resources.close_red;
        }
    }
}
