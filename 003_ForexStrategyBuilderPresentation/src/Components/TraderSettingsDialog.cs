/*
 * The panel is a themed options panel with one strategy-specific number and two links that ask the
 * owner to navigate elsewhere. The constructor applies theme colours and creates the links once.
 * Each SetSettings call rebuilds the panel from two separators, the recommended-bars option and
 * the links, then assigns tab order and colours. Option-strip edits are re-raised as OptionChanged
 * and link clicks as the two navigate events. TradeSettings reads the current recommended-bars
 * value back into a new settings object.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ForexStrategyBuilder.Infrastructure.Entities;
using ForexStrategyBuilder.Infrastructure.Interfaces;
using ForexStrategyBuilder.Presentation.Controls;
using ForexStrategyBuilder.Presentation.Entities;
using ForexStrategyBuilder.Presentation.Interfaces;

namespace ForexStrategyBuilder.Presentation.Components
{
    public class TraderSettingsDialog : OptionsPanel, ITraderSettingsDialog
    {
        /// <summary>
        /// The links are created once in the constructor and added again on every SetSettings call,
        /// so their click subscriptions carry over across rebuilds.
        /// </summary>
        private LinkLabel autoStartPageLink;
        private LinkLabel traderSettingsLink;
        /// <summary>
        /// Stays null until SetSettings runs, and TradeSettings reads from it.
        /// </summary>
        private OptionStripValue recommendedBarsOption;
        private readonly IThemeManager themeManager;

        public TraderSettingsDialog(IThemeManager themeManager)
        {
            if (themeManager == null)
            {
                throw new ArgumentNullException("themeManager");
            }

            this.themeManager = themeManager;

            HeaderText = "Trade Settings";

            ApplyTheme();
            CreateLinks();
        }

        public event EventHandler NavigateTraderSettingsClicked;

        public event EventHandler NavigateAutoStartPageClicked;

        public event EventHandler<EventArgs> OptionChanged;

        public void SetSettings(StrategyTradeSettings settings)
        {
            ITheme theme = themeManager.Theme;
            var strategySeparator = new OptionStripSeparator
            {
                OptionText = "Strategy Specific Settings",
                Margin = new System.Windows.Forms.Padding(0, 3, 0, 6),
                SeparatorForeColor = theme.SeparatorForeColor
            };
            // The recommended bar count is edited within 300 to 5000, starting from the value in
            // the passed settings.
            recommendedBarsOption = new OptionStripValue
            {
                OptionText = "Recommended chart bars",
                Value = new NudDto
                {
                    Minimum = 300, Maximum = 5000, Value = settings.RecommendedBars
                }
            };
            var additionalSeparator = new OptionStripSeparator
            {
                OptionText = "Additional",
                Margin = new System.Windows.Forms.Padding(0, 30, 0, 6),
                SeparatorForeColor = theme.SeparatorForeColor
            };
            // The panel is cleared first, so a repeated call replaces the controls instead of
            // appending to them.
            ClearControls();
            AddControl(strategySeparator);
            AddControl(recommendedBarsOption);
            AddControl(additionalSeparator);
            AddControl(traderSettingsLink);
            AddControl(autoStartPageLink);
            SetControls();
            SetControlsWidth();
            // Tab indexes start at 10 and run over the non-separator controls in flow order: the
            // bars option gets 10, the trader-settings link 11 and the auto-start link 12.
            // Separators also keep their own colours.
            int tabIndex = 10;
            foreach (Control control in FlowPanelControls.OfType<Control>())
            {
                if (control is OptionStripSeparator)
                {
                    continue;
                }

                control.TabIndex = tabIndex++;
                control.ForeColor = theme.DialogFore;
                control.BackColor = theme.DialogBack;
            }

            // Each IOptionStrip in the panel routes its edits through OptionStrip_OptionChanged.
            foreach (IOptionStrip optionStrip in FlowPanelControls.OfType<IOptionStrip>())
            {
                optionStrip.OptionChanged += OptionStrip_OptionChanged;
            }
        }

        /// <summary>
        /// Builds a new settings object that holds only RecommendedBars, cast to int from the
        /// editor value; SetSettings must run first, because recommendedBarsOption is only assigned
        /// there.
        /// </summary>
        public StrategyTradeSettings TradeSettings
        {
            get
            {
                return new StrategyTradeSettings
                {
                    RecommendedBars = (int) recommendedBarsOption.Value.Value
                };
            }
        }

        private void CreateLinks()
        {
            traderSettingsLink = new LinkLabel {Text = "Trader setting in Control Panel"};
            traderSettingsLink.LinkClicked += TraderSettingsLink_LinkClicked;
            autoStartPageLink = new LinkLabel {Text = "Auto Start page in Control Panel"};
            autoStartPageLink.LinkClicked += AutoStartPageLink_LinkClicked;
        }

        private void TraderSettingsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnNavigateTraderSettingsClicked();
        }

        private void AutoStartPageLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnNavigateAutoStartPageClicked();
        }

        protected virtual void OnNavigateTraderSettingsClicked()
        {
            EventHandler handler = NavigateTraderSettingsClicked;
            handler?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnNavigateAutoStartPageClicked()
        {
            EventHandler handler = NavigateAutoStartPageClicked;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Every strip change becomes one OptionChanged with empty arguments, so the strip that
        /// changed is not passed on.
        /// </summary>
        private void OptionStrip_OptionChanged(object sender, EventArgs e)
        {
            OnOptionChanged();
        }

        private void ApplyTheme()
        {
            ITheme theme = themeManager.Theme;

            BackColor = theme.DialogBack;
            ForeColor = theme.DialogFore;

            HeaderBackColor = theme.DialogHeaderBack;
            HeaderForeColor = theme.DialogHeaderFore;
            BorderColor = theme.DialogBorder;

            FooterBackColor = theme.DialogFooterBack;
            btnClose.BackColor = HeaderBackColor;
            btnReset.BackColor = FooterBackColor;

            // The scroll area takes the dialog background assigned just above.
            ScrollFlowPanelBackColor = BackColor;
        }

        protected virtual void OnOptionChanged()
        {
            EventHandler<EventArgs> handler = OptionChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// These explicit interface members forward to the inherited Control members.
        /// </summary>
        bool ITraderSettingsDialog.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        Control ITraderSettingsDialog.Parent
        {
            get { return this.Parent; }
            set { this.Parent = value; }
        }
    }
}
